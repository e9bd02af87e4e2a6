/*
 * Checks SaveLoadSystem's player save alone. A saved status loads back with the same cash, name
 * and truck list, and loading with no file gives null. A file holding some other serialized type
 * makes the load throw SerializationException.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

namespace TruckGame.Tests
{
    public class SaveLoadTests : Harness
    {
        [Fact]
        public void PlayerStatusRoundTripsAndAMissingFileGivesNull()
        {
            Assert.Null(SaveLoadSystem.LoadPlayerStatus());
            PlayerStatus status = new PlayerStatus();
            status.playerCash = 4321;
            status.playerName = "Rosa";
            SaveLoadSystem.SavePlayerStatus(status);
            PlayerStatus loaded = SaveLoadSystem.LoadPlayerStatus();
            Assert.Equal(4321, loaded.playerCash);
            Assert.Equal("Rosa", loaded.playerName);
            Assert.Equal(status.TrucksStatus, loaded.TrucksStatus);
        }

        [Fact]
        public void ASaveHoldingAForeignTypeIsRefused()
        {
            // Writes an ArrayList with BinaryFormatter under the player save's file name, so the
            // load meets a type other than PlayerStatus.
            using (FileStream f = new FileStream(Application.persistentDataPath + "/MyPlayerStatus.dat", FileMode.Create))
                new BinaryFormatter().Serialize(f, new System.Collections.ArrayList { 1 });
            Assert.Throws<SerializationException>(() => SaveLoadSystem.LoadPlayerStatus());
        }
    }
}
