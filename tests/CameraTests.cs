/*
 * Drives the camera module through simulated input frames and checks what it produces: zoom and
 * rotation limits, input locking, bridge calls before and after the camera registers, the
 * background setter and fader, colour blends in a transition, the light, an object rotator and a
 * key-started transition. Each test gets the camera from StartCamera, then feeds input through
 * Wheel, Drag or key presses and advances StandInPlayer by whole frames before asserting. Static
 * switches such as the input lock and the light's binding outlive a single test, so they are put
 * back in finally blocks.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CameraTests : StandIn
{
	/// <summary>
	/// Returns the camera only after 60 frames of settling, so the values the tests read are at
	/// rest; the pointer sits at three quarters of the width and half the height.
	/// </summary>
	CoreCamera StartCamera()
	{
		SceneObjects.Make("additiveSceneTest");
		// The user closes the welcome box, which blocks input to the camera, and points at the scene.
		StandInPlayer.Frame();
		CoreUIInfoboxManager.infoboxes.ForEach(box => box.Close());
		Input.mousePosition = new Vector3(Screen.width * 0.75f, Screen.height / 2f, 0);
		StandInPlayer.Frames(60);
		return CoreCamera.instance;
	}

	/// <summary>The user turns the scroll wheel.</summary>
	static void Wheel(float value)
	{
		// The axis is held for exactly one frame and then zeroed, so each call is a single wheel
		// step; the two trailing frames let the result land before the caller asserts.
		Input.SetAxis("Mouse ScrollWheel", value);
		StandInPlayer.Frame();
		Input.SetAxis("Mouse ScrollWheel", 0);
		StandInPlayer.Frames(2);
	}

	/// <summary>The user drags the mouse with its left button held.</summary>
	static void Drag(float dx)
	{
		// The button goes down a frame before the pointer moves, so the move is read while the
		// button is held; release and two more frames follow before the caller reads the rotation.
		Input.KeyDown(KeyCode.Mouse0);
		StandInPlayer.Frame();
		Input.mousePosition += new Vector3(dx, 0, 0);
		StandInPlayer.Frame();
		Input.KeyUp(KeyCode.Mouse0);
		StandInPlayer.Frames(2);
	}

	[Fact]
	public void InputRulesTurnAndZoomTheRigWithinItsLimitsUntilLocked()
	{
		CoreCamera camera = StartCamera();
		CoreCameraValues values = camera.GetValues();
		// Zoom is limited to 5 to 20 and x rotation to 0 to 90; the asserts below check that input
		// is clamped to these.
		values.zoomLimit = new Vector2(5, 20);
		values.rotationLimitX = new Vector2(0, 90);
		values.fieldOfView = 40;
		values.farClipPlane = 500;
		camera.SetValues(values);
		// SetValues hands the field of view and far clip plane straight to the Unity camera.
		Assert.Equal(40f, camera.camera.fieldOfView);
		Assert.Equal(500f, camera.camera.farClipPlane);

		try
		{
			Wheel(0.2f);
			// One 0.2 step takes the zoom to 8, inside the limits.
			Assert.Equal(8f, camera.GetValues().zoom, 3);
			// A step of 2 would pass the lower zoom limit and a quarter-screen drag the upper
			// rotation limit; both end clamped, at 5 and 90.
			Wheel(2f);
			Drag(Screen.width / 4f);
			Assert.Equal(5f, camera.GetValues().zoom, 3);
			Assert.Equal(90f, camera.GetValues().rotate.x, 3);
			// At rotate.x 90 and zoom 5 the rig's position is asserted to lie 5 units along
			// negative x.
			Assert.Equal(0f, Vector3.Distance(new Vector3(-5, 0, 0), camera.transform.position), 3);
			// Holding A for 60 frames turns back from the 90 limit to 79.2.
			Input.PressKey(KeyCode.A);
			StandInPlayer.Frames(60);
			Assert.Equal(79.2f, camera.GetValues().rotate.x, 1);

			// A free orbit keeps no limits but never zooms through its center.
			values = camera.GetValues();
			// The other values are kept; two more 0.4 steps then take the zoom from 5 to 1 and
			// then to 0, not below.
			values.type = CoreCameraType.ORBIT_FREE;
			camera.SetValues(values);
			Wheel(0.4f);
			Assert.Equal(1f, camera.GetValues().zoom, 3);
			Wheel(0.4f);
			Assert.Equal(0f, camera.GetValues().zoom, 3);

			// With the static lock set, D held for 30 frames leaves rotate.x at 79.2; the finally
			// block clears the lock.
			CoreCameraInputManager.lockAll = true;
			Input.PressKey(KeyCode.D);
			StandInPlayer.Frames(30);
			Assert.Equal(79.2f, camera.GetValues().rotate.x, 1);
		}
		finally
		{
			CoreCameraInputManager.lockAll = false;
		}
	}

	[Fact]
	public void BridgeCallsReachTheCameraOnceItHasRegistered()
	{
		// Removing the camera's module entry and resetting the bridge's private checkedForModule
		// flag makes the bridge look for the module again, as if the camera had not started.
		CoreModuleManager.moduleVersions.RemoveAll(m => m.id == CoreCamera.moduleName);
		SetStatic(typeof(CoreCameraBridge), "checkedForModule", false);
		try
		{
			// A module started before the camera calls in vain, and later calls still arrive.
			CoreCameraBridge.LockAllCameraInputs(true);
			Assert.False(CoreCameraInputManager.lockAll);

			CoreCamera camera = StartCamera();
			CoreCameraBridge.LockAllCameraInputs(true);
			Assert.True(CoreCameraInputManager.lockAll);

			// The screenshot has the requested 64 by 32 size, and the background object is active
			// afterwards.
			Texture2D shot = CoreCameraBridge.CreateScreenshot(64, 32, false, false);
			Assert.Equal(new Vector2(64, 32), new Vector2(shot.width, shot.height));
			Assert.True(CoreCameraBackground.instance.gameObject.activeSelf);

			// The view is centred in the given rect: the orbit center shows in its middle. The UI's
			// content area hands on its own rect every frame unless told not to, as a 3D cell does.
			CoreUIContentContainer.instance.adjustCameraRect = false;
			// With the left half of the screen as the rect, the orbit center should project to
			// width / 4 (480 on a 1920 wide screen) and half the height.
			CoreCameraBridge.SetScreenRect(new Rect(0, 0, Screen.width / 2, Screen.height));
			StandInPlayer.Frame();
			Vector3 center = camera.camera.WorldToScreenPoint(camera.GetValues().center);
			Assert.Equal(Screen.width / 4f, center.x, 1);
			Assert.Equal(Screen.height / 2f, center.y, 1);
		}
		finally
		{
			CoreCameraInputManager.lockAll = false;
		}
	}

	[Fact]
	public void BackgroundSetterAndFaderReachTheBackgroundUntilDisabled()
	{
		StartCamera();
		Texture2D wide = new Texture2D(200, 100);
		Texture2D square = new Texture2D(50, 50);
		GameObject go = new GameObject("background");
		CoreCameraBackgroundSetter setter = go.AddComponent<CoreCameraBackgroundSetter>();
		setter.texture = wide;
		// autoAspect makes the background's fitter take the texture's ratio: 200 by 100 gives 2.
		setter.autoAspect = true;
		setter.fillMode = CoreCameraBackground.FillMode.ENVELOPE;
		CoreCameraBackgroundFader fader = go.AddComponent<CoreCameraBackgroundFader>();
		fader.texture = square;
		fader.color = Color.red;
		// fadePercent 0.5 becomes the fade image's alpha, and the square fade texture gives the
		// fade fitter a ratio of 1.
		fader.fadePercent = 0.5f;
		// One frame lets both components push their values into the shared background instance.
		StandInPlayer.Frame();

		CoreCameraBackground background = CoreCameraBackground.instance;
		Assert.Same(wide, background.rawImage.texture);
		Assert.Equal(2f, background.aspectRatioFitter.aspectRatio, 3);
		Assert.True(background.fadeRawImage.gameObject.activeSelf);
		Assert.Same(square, background.fadeRawImage.texture);
		Assert.Equal(0.5f, background.fadeRawImage.color.a, 3);
		Assert.Equal(1f, background.fadeAspectRatioFitter.aspectRatio, 3);

		// Disabled, the fader takes its fade away and the setter returns the default image.
		fader.enabled = false;
		setter.enabled = false;
		// No frame passes after disabling, so both components apply the change at once.
		Assert.False(background.fadeRawImage.gameObject.activeSelf);
		Assert.Same(CoreCameraBackground.defaultTexture, background.rawImage.texture);
		Assert.NotNull(CoreCameraBackground.defaultTexture);
	}

	[Fact]
	public void TransitionBlendsItsColourInAndOut()
	{
		CoreCamera camera = StartCamera();
		// The goal is the current view, so the transition moves nothing and only its two colour
		// blends show.
		CoreCameraTransition transition = new CoreCameraTransition { goalValues = camera.GetValues() };
		// Both blends sit at position 0.5 with duration 0.5: the first fades the black in, the
		// second out.
		transition.colorBlends = new[]
		{
			new CoreCameraTransitionColorBlend { position = 0.5f, blendIn = true, color = Color.black, duration = 0.5f },
			new CoreCameraTransitionColorBlend { position = 0.5f, color = Color.black, duration = 0.5f }
		};
		Image image = CoreCameraColorBlend.instance.blendingImage;
		transition.Play();
		// Halfway through the fade-in the alpha is asserted near 0.5, and after as many frames
		// again near 1.
		StandInPlayer.Frames(15);
		Assert.True(image.enabled);
		Assert.InRange(image.color.a, 0.4f, 0.6f);
		StandInPlayer.Frames(15);
		Assert.InRange(image.color.a, 0.9f, 1f);
		// Forty more frames finish the fade-out and the transition, and the blend image is
		// disabled again.
		StandInPlayer.Frames(40);
		Assert.False(transition.isPlaying);
		Assert.False(image.enabled);
		// The blend object's z is the near clip plane divided by 0.9999, just past it: a near
		// plane of 0.3 gives about 0.30003.
		Assert.Equal(camera.camera.nearClipPlane / 0.9999f, camera.colorBlend.transform.localPosition.z, 4);
	}

	[Fact]
	public void LightTakesItsValuesAndKeepsItsWorldDirectionWhenUnbound()
	{
		CoreCamera camera = StartCamera();
		try
		{
			Light light = CoreCameraLight.instance.GetComponent<Light>();
			Assert.Equal(CoreCameraLight.defaultColor, light.color);
			// The static color and intensity reach the Light after one frame.
			CoreCameraLight.color = new Color(1, 0.5f, 0);
			CoreCameraLight.intensity = 2;
			StandInPlayer.Frame();
			Assert.Equal(new Color(1, 0.5f, 0), light.color);
			Assert.Equal(2f, light.intensity);

			// Unbound, the light keeps the world rotation given by eulerAngles while the camera
			// turns.
			CoreCameraLight.boundToCamera = false;
			CoreCameraLight.eulerAngles = new Vector3(90, 0, 0);
			CoreCameraValues values = camera.GetValues();
			values.rotate = new Vector2(45, 30);
			camera.SetValues(values);
			StandInPlayer.Frame();
			// Euler (90, 0, 0) turns local back (0, 0, -1) onto world up, so the light points
			// straight down even with the camera at (45, 30).
			Assert.Equal(0f, Vector3.Distance(Vector3.up, light.transform.TransformDirection(Vector3.back)), 3);
		}
		finally
		{
			CoreCameraLight.boundToCamera = true;
		}
	}

	[Fact]
	public void ObjectRotatorTurnsWithTheCameraInputWithinItsLimit()
	{
		CoreCamera camera = StartCamera();
		// Ease-out is turned off before the turns so their result can be read after three frames.
		camera.cameraInputManager.rotateEaseOut = false;
		CoreCameraObjectRotator rotator = new GameObject("object").AddComponent<CoreCameraObjectRotator>();
		rotator.useRotationLimitX = true;
		StandInPlayer.Frame();

		camera.cameraInputManager.UserRotateHorizontal(0.2f);
		StandInPlayer.Frames(3);
		// A new object starts at yaw 0, so 288 is a 72 degree turn; the same input again ends at
		// 270, only 18 degrees on, where the x rotation limit holds it.
		Assert.Equal(288f, rotator.transform.eulerAngles.y, 2);
		camera.cameraInputManager.UserRotateHorizontal(0.2f);
		StandInPlayer.Frames(3);
		Assert.Equal(270f, rotator.transform.eulerAngles.y, 2);
	}

	[Fact]
	public void TransitionStarterPlaysTheTransitionOfItsNumberKey()
	{
		CoreCamera camera = StartCamera();
		TransitionStarter starter = new GameObject("starter").AddComponent<TransitionStarter>();
		starter.t1 = new GameObject("t1").AddComponent<CoreCameraTransitionInstance>();
		// The goal differs from the current view only in its zoom of 25.
		starter.t1.coreCameraTransition.goalValues = camera.GetValues();
		starter.t1.coreCameraTransition.goalValues.zoom = 25;
		StandInPlayer.Frame();

		// Pressing 1 makes the starter play t1, whose transition becomes the camera's current one.
		Input.PressKey(KeyCode.Alpha1);
		StandInPlayer.Frame();
		Assert.Same(starter.t1.coreCameraTransition, camera.currentTransition);
		Assert.True(starter.t1.isPlaying);
	}
}
