/*
 * Starts the game, drives scene objects with Harness commands or direct field changes, then checks
 * positions, materials and logs after counted frames. With a fixed step of 0.02 s, the expected
 * values come straight from arithmetic on frame counts, and several are traced by hand inside the
 * tests.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.Universal;
using Xunit;

namespace TruckGame.Tests
{
    public class HelperComponentTests : Harness
    {
        /// <summary>
        /// Compares by distance, so small float drift passes; the tolerance defaults to 0.01.
        /// </summary>
        static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) =>
            Assert.True(Vector3.Distance(expected, actual) < tolerance, "expected " + expected + " but was " + actual);

        [Fact]
        public void MiniMapFollowsTheDriverAndItsArrowPointsToTheBays()
        {
            Start();
            Transform driver = Find("Driver").transform, miniMap = Find("MiniMap").transform;
            Transform pointer = Find("MiniMap/Pointer").transform, arrow = Find("MiniMap/Pointer/Arrow").transform;
            Do("frames 1");
            Near(new Vector3(0, 0, -10), miniMap.position);
            // The bays (at the origin) are inside the minimap's view, so the arrow sits on them.
            Near(Vector3.zero, arrow.position);
            Near(Vector3.forward, pointer.forward);

            driver.position = new Vector3(-500, 0, 0);
            driver.eulerAngles = new Vector3(0, 45, 0);
            Do("frames 2");
            Near(new Vector3(-500, 0, 0), miniMap.position);
            // The minimap keeps yaw 0 even though the driver is turned 45°.
            Assert.Equal(0f, miniMap.eulerAngles.y, 3);
            // From x = -500 the bays at the origin lie along +x, so the pointer faces right.
            Near(Vector3.right, pointer.forward);
            // Out of view: the arrow is held at viewport x 0.95 on the way to the bays.
            float halfHeight = 100f * (float)System.Math.Tan(System.Math.PI / 6);
            Near(new Vector3(-500 + 0.9f * halfHeight * 16f / 9f, 0, 0), arrow.position);
        }

        [Fact]
        public void OfficeSignFacesTheDriverAndItsWindowOpensAndCloses()
        {
            Start();
            Transform sign = Find("Office/Sign").transform, window = Find("Office/Window").transform;
            InteriorWindow office = Get<InteriorWindow>("Office");
            Do("frames 1");
            Near(new Vector3(20, 0, -10).normalized, sign.forward);
            Find("Driver").transform.position = new Vector3(-20, 0, 30);
            Do("frames 1");
            // After the driver moves to (-20, 0, 30), the sign turns to face +z.
            Near(Vector3.forward, sign.forward);

            Do("frames 10");
            // Left alone, the window stays closed at height 1.2.
            Assert.Equal(1.2f, window.localPosition.y, 4);
            // 0.8 of travel in 3 seconds: 50 frames of 0.02 s move it 0.8 / 3.
            Do("click Office/Open", "frames 49");
            Assert.Equal(1.2f - 0.8f / 3f, window.localPosition.y, 3);
            Assert.Equal(100f / 3f, office.WindowOpenPercentage, 1);
            // Attenuation runs from -7 closed to 6 open, a span of 13, and is a third of the way
            // along: -7 + 4.33 ≈ -2.67.
            Assert.Equal(-7f + 13f / 3f, office.ReqdSoundAttenuation, 3);
            // 150 more frames exceed the 100 still needed, so the window stops fully open at 0.4.
            Do("frames 150");
            Assert.Equal(0.4f, window.localPosition.y, 4);
            Assert.Equal(100f, office.WindowOpenPercentage, 2);
            Assert.Equal(6f, office.ReqdSoundAttenuation, 3);
            // Closing runs the same rate backwards: after 50 frames the height is 0.4 + 0.267 and
            // the opening is back to two thirds.
            Do("click Office/Close", "frames 49");
            Assert.Equal(0.4f + 0.8f / 3f, window.localPosition.y, 3);
            Assert.Equal(200f / 3f, office.WindowOpenPercentage, 1);
            Assert.Equal(6f - 13f / 3f, office.ReqdSoundAttenuation, 3);
            Do("frames 150");
            Assert.Equal(1.2f, window.localPosition.y, 4);
            Assert.Equal(0f, office.WindowOpenPercentage, 2);
        }

        [Fact]
        public void FlagSendsItsWaveValuesEachFrameAndCopiesItsMesh()
        {
            Start();
            ShaderScript shader = Get<ShaderScript>("Flag");
            Material mat = Get<MeshRenderer>("Flag").sharedMaterial;
            Do("frames 1");
            Assert.Equal(0.302f, mat.GetFloat("_Frequency"));
            Assert.Equal(0.46f, mat.GetFloat("_Amplitude"));
            Assert.Equal(0f, mat.GetFloat("_Speed"));
            // New field values reach the material after one frame, so the values are sent again
            // every frame.
            shader._Speed = 2.5f;
            shader._Amplitude = 1f;
            Do("frames 1");
            Assert.Equal(2.5f, mat.GetFloat("_Speed"));
            Assert.Equal(1f, mat.GetFloat("_Amplitude"));

            LockRotation copy = Get<LockRotation>("Flag");
            MeshFilter filter = Get<MeshFilter>("Flag");
            // The " Instance" suffix is how Unity names a mesh copied through MeshFilter.mesh, so
            // the filter no longer holds the shared asset.
            Assert.Equal("Flag Instance", filter.sharedMesh.name);
            Assert.Equal(8, copy.MyVertices.Length);
            Assert.Equal(filter.sharedMesh.vertices, copy.MyVertices);
            Assert.Equal(new Vector3(1, 1, 1), copy.MyVertices[7]);
            Assert.Equal("Flag", copy.ThisObjectName);
            Assert.Equal("Untagged", copy.ThisObjectTag);
        }

        [Fact]
        public void TestObjectsShareListsAndGroupRimSets()
        {
            Start();
            ArraysAndListsTest a = Get<ArraysAndListsTest>("Tests/ListA"), b = Get<ArraysAndListsTest>("Tests/ListB");
            // Both components hold the same array and list objects, so adding 6 through a is seen
            // through b.
            Assert.Same(a.MyArray, b.MyArray);
            Assert.Same(a.MyList, b.MyList);
            a.MyList.Add(6);
            Assert.Equal(new[] { 4, 5, 6 }, b.MyList);

            TestURPSettings rims = Get<TestURPSettings>("Tests/Rims");
            Assert.Equal(5, rims.RimsAttachments.Length);
            Assert.Equal(2, rims.RimsAttachEachSetCount);
            // Set n holds child Rim(n+1) from each of the two wheels, so every set has
            // RimsAttachEachSetCount entries.
            Assert.Equal(new[] { Find("Tests/Rims/Wheel0/Rim1"), Find("Tests/Rims/Wheel1/Rim1") }, rims.RimsSet0);
            Assert.Equal(new[] { Find("Tests/Rims/Wheel0/Rim3"), Find("Tests/Rims/Wheel1/Rim3") }, rims.RimsSet2);
            Assert.Equal(new[] { Find("Tests/Rims/Wheel0/Rim5"), Find("Tests/Rims/Wheel1/Rim5") }, rims.RimsSet4);
            rims.SetMasterShadowsDistance(120);
            Assert.Equal(120f, ((UniversalRenderPipelineAsset)QualitySettings.renderPipeline).shadowDistance);
        }

        [Fact]
        public void BallRollsWithItsStickAndSlowsByItsDrag()
        {
            Start();
            Rigidbody ball = Get<Rigidbody>("Ball");
            Assert.Equal(1f, ball.drag);
            // Each physics step adds 20 x 0.02 along the stick, then drag 1 keeps 0.98 of the speed.
            float v = 0f, z = 10f;
            // First step: v = 0.4 × 0.98 = 0.392 and z = 10.00784. Ten steps are traced: one for
            // the drag command and nine frames.
            for (int i = 0; i < 10; i++) { v = (v + 0.4f) * 0.98f; z += v * 0.02f; }
            Do("drag Canvas/BallStick 0 1", "frames 9");
            Assert.Equal(v, ball.velocity.z, 3);
            Assert.Equal(0f, ball.velocity.x, 4);
            Near(new Vector3(-30, 0, z), ball.transform.position, 0.001f);

            Do("lift Canvas/BallStick");
            // After lift the stick no longer pushes, and one more step of drag leaves 0.98 of the
            // speed.
            Assert.Equal(v * 0.98f, ball.velocity.z, 3);
            // The component's drag field is copied to the rigidbody, and with drag 0 the speed
            // then holds over five frames.
            Get<DragTesting>("Ball").drag = 0f;
            Do("frames 5");
            Assert.Equal(0f, ball.drag);
            Assert.Equal(v * 0.98f, ball.velocity.z, 3);
        }

        [Fact]
        public void GuiButtonLogsEnterAndExitOnlyWhilePressed()
        {
            Start();
            MyGUIButton button = Get<MyGUIButton>("Canvas/GUIButton");
            PointerEventData e = new PointerEventData(null);
            int before = Log.Count;
            // This enter comes before any press, and the expected log shows it prints nothing.
            button.OnPointerEnter(e);
            Do("press Canvas/GUIButton");
            Assert.True(button.hasBeenClicked);
            button.OnPointerExit(e);
            button.OnPointerEnter(e);
            Do("release Canvas/GUIButton");
            Assert.False(button.hasBeenClicked);
            button.OnPointerExit(e);
            // The expected strings are compared exactly, including their spelling and the leading
            // space.
            Assert.Equal(new[] { " Buttton Clicked", "Button Touch Exited", "Button Touch Entered", "Button Touch Cancelled" },
                Log.Skip(before).ToArray());
        }

        [Fact]
        public void GarageTurntableTurnsAFixedAngleEachFrame()
        {
            Start();
            Do("click Canvas/PauseButton", "click Canvas/Pause/Garage", "frames 1");
            // After one frame the scene command reports the Customization scene.
            Assert.Equal("Customization", Do("scene"));
            Transform turntable = Find("Turntable").transform;
            float before = turntable.eulerAngles.y;
            Do("frames 100");
            // 100 frames give 30°, that is 0.3° per frame; DeltaAngle handles a wrap past 360°.
            Assert.Equal(30f, Mathf.DeltaAngle(before, turntable.eulerAngles.y), 2);
            // Only the y axis turns; x and z stay at zero.
            Assert.Equal(0f, turntable.eulerAngles.x, 3);
            Assert.Equal(0f, turntable.eulerAngles.z, 3);
        }
    }
}
