using CnControls;
using GALMEZA.Game.Person;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The on-screen controls (CnControls stand-in) driving the player's input and controller.
public class PlayerControlsTests
{
    static PersonInput BuildPlayer()
    {
        var ground = new GameObject("Ground");
        ground.transform.position = new Vector3(0, -0.5f, 0);
        ground.AddComponent<BoxCollider>().size = new Vector3(200, 1, 200);

        var player = new GameObject("Player");
        var cc = player.AddComponent<CharacterController>();
        TestWorld.Set(cc, "m_Center", new Vector3(0, 1, 0));
        var input = player.AddComponent<PersonInput>();
        var controller = player.AddComponent<PersonController>();
        input._controller = controller;
        var head = new GameObject("Head");
        head.transform.SetParent(player.transform, false);
        head.transform.localPosition = new Vector3(0, 1.6f, 0);
        controller._targetManager._targetRoot = head.transform;

        var cameraObject = new GameObject("Camera");
        cameraObject.tag = "MainCamera";
        TestWorld.Set(controller._firstPersonCamera, "_camera", cameraObject.AddComponent<Camera>());
        var follow = cameraObject.AddComponent<FollowTarget>();
        follow.TargetTransform = head.transform;
        controller._firstPersonCamera._follow = follow;
        TestWorld.Set(controller._firstPersonCamera, "_originFollow", follow);
        controller._firstPersonCamera._look = cameraObject.AddComponent<LookAt>();
        controller._swiming.WaterLevel = new Vector3(0, -10, 0);
        return input;
    }

    [Fact]
    public void HeldJoystickWalksThePlayerForward()
    {
        TestWorld.Start();
        PersonInput input = null;
        GameObject stick = null;
        TestWorld.Scene("GameScene", () =>
        {
            input = BuildPlayer();
            var canvas = new GameObject("Canvas", typeof(RectTransform));
            canvas.AddComponent<Canvas>();
            stick = new GameObject("Joystick", typeof(RectTransform));
            stick.transform.SetParent(canvas.transform, false);
            stick.AddComponent<SimpleJoystick>();
        });
        TestWorld.Frames(10);
        Vector3 start = input.transform.position;
        Assert.Equal(0f, input.VerticalInput);

        Taps.Hold(stick, new Vector2(100, 100), new Vector2(100, 150));
        TestWorld.Frames(50);
        Assert.Equal(1f, input.VerticalInput);
        Assert.Equal(0f, input.HorizontalInput);
        float walked = input.transform.position.z - start.z;
        Assert.True(walked > 1f, "walked " + walked);
        Assert.InRange(input.transform.position.y, -0.1f, 0.1f);

        Taps.Release(stick);
        TestWorld.Frames(3);
        Assert.Equal(0f, input.VerticalInput);
        Vector3 stopped = input.transform.position;
        TestWorld.Frames(20);
        Assert.True((input.transform.position - stopped).magnitude < 0.01f);
    }
}
