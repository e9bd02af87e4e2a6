/*
 * Checks the AI traffic by tracking one car's position over waited time. It follows its route,
 * drops to 5 and returns to 10 metres a second in zones, and waits while vehicles stand in its
 * trigger. A second test times the two traffic lights and where each moves its stop point.
 */
using UnityEngine;
using Xunit;

namespace TruckGame.Tests
{
    public class TrafficTests : LevelHarness
    {
        const string Car = "Traffic/Route/Cars/Car0";

        // Metres the AI car covers in one second.
        float Speed()
        {
            // Distance covered over one second of waiting. With Assert.Equal's precision of 0 a
            // measured speed passes when it rounds to the expected whole number.
            Vector3 before = At(Car);
            Do("wait 1");
            return Vector3.Distance(before, At(Car));
        }

        [Fact]
        public void AICarFollowsItsRouteChangesSpeedInZonesAndStopsForVehicles()
        {
            Own(new[] { 0, 1 }, new int[0]);
            Start();
            Do("wait 20");
            Vector3 top = At(Car);
            // After 20 seconds the car is on the leg near z = 200, and 10 seconds later on the leg
            // at x = 100.
            Assert.True(top.x > 10 && top.x < 90 && Mathf.Abs(top.z - 200) < 2, "car at " + top);
            Do("wait 10");
            Vector3 side = At(Car);
            Assert.True(Mathf.Abs(side.x - 100) < 2 && side.z < 190, "car at " + side);
            Assert.Equal(10f, Speed(), 0);

            Do("touch " + Car + "/Trigger Traffic/SlowZone", "wait 2");
            Assert.True(Shown(Car + "/BrakeLights"));
            Assert.Equal(5f, Speed(), 0);
            Do("touch " + Car + "/Trigger Traffic/FastZone", "wait 4");
            Assert.False(Shown(Car + "/BrakeLights"));
            Assert.Equal(10f, Speed(), 0);

            // It stays stopped until every vehicle in front has gone, and honks at the player's.
            Do("touch " + Car + "/Trigger NN1_6X4/Body");
            // Truck 1's body entering the trigger starts the traffic sound and lights the brake
            // lights.
            Assert.Contains("Traffic  at (0.00, 0.00, 0.00)  sound=Traffic", Do("show Traffic"));
            Assert.True(Shown(Car + "/BrakeLights"));
            Do("touch " + Car + "/Trigger NN0_4X2/Body");
            Assert.Equal(0f, Speed());
            Do("leave " + Car + "/Trigger NN1_6X4/Body");
            Assert.Equal(0f, Speed());
            Do("leave " + Car + "/Trigger NN0_4X2/Body", "wait 7");
            Assert.False(Shown(Car + "/BrakeLights"));
            Assert.Equal(10f, Speed(), 0);

            // A slow zone entered while it still speeds up holds it at the zone's speed.
            Do("touch " + Car + "/Trigger NN0_4X2/Body", "leave " + Car + "/Trigger NN0_4X2/Body", "wait 1",
                "touch " + Car + "/Trigger Traffic/SlowZone", "wait 6");
            Assert.Equal(5f, Speed(), 0);
        }

        [Fact]
        public void TrafficLightCyclesAndMovesItsRedLightStopOntoTheRoad()
        {
            Start();
            Do("frames 2");
            const string s0 = "Traffic/Signals/Signal0/", s1 = "Traffic/Signals/Signal1/";
            Assert.True(Shown(s0 + "Green") && !Shown(s0 + "Amber") && !Shown(s0 + "Red"));
            Assert.True(Shown(s1 + "Red") && !Shown(s1 + "Green"));
            // Signal0 starts green with its stop at z = 210, and Signal1 starts red with its stop
            // at 200. After 22 seconds Signal0 is red and its stop moves to 200, while Signal1
            // shows amber with red. Signal1 then turns green 1.5 seconds later and moves its stop
            // to 210.
            Assert.Equal(210f, At(s0 + "Stop").z);
            Assert.Equal(200f, At(s1 + "Stop").z);

            Do("wait 20.5");
            Assert.True(Shown(s0 + "Amber") && !Shown(s0 + "Green") && !Shown(s0 + "Red"));
            Do("wait 1.5");
            Assert.True(Shown(s0 + "Red") && !Shown(s0 + "Amber"));
            Assert.Equal(200f, At(s0 + "Stop").z);
            Assert.True(Shown(s1 + "Amber") && Shown(s1 + "Red"));
            Do("wait 1.5");
            Assert.True(Shown(s1 + "Green") && !Shown(s1 + "Amber") && !Shown(s1 + "Red"));
            Assert.Equal(210f, At(s1 + "Stop").z);
            Assert.Equal(200f, At(s0 + "Stop").z);
        }
    }
}
