// The start: it does the host's part that the Unity editor and player would do. It builds the scene in
// code with every script's fields wired, runs the frame loop at 60 frames a second and takes typed
// commands from standard input.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.ImageEffects;

public static class Program
{
	/// <summary>
	/// One frame is 1/60 s of game time before Time.timeScale is applied, and every wait runs as
	/// whole frames of this length.
	/// </summary>
	public const float FrameTime = 1f / 60f;

	public static void Main()
	{
		// The invariant culture makes float.TryParse read "0.5" with a dot and makes printed
		// numbers use dots, whatever the machine's locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		BuildScene();
		string line;
		// Quit is checked before each read, so a command that calls Application.Quit ends the loop
		// before the next line is read; end of input ends it too.
		while (!Application.quitting && (line = Console.ReadLine()) != null)
		{
			// Echoing each command keeps the transcript readable, because the lines a command
			// prints follow its own "> " line.
			Console.WriteLine("> " + line);
			// Dropping empty entries lets extra spaces through; an empty line gives no words and
			// so reaches the help text.
			Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
		}
	}

	/// <summary>
	/// Runs frames for the given seconds.
	/// </summary>
	public static void Wait(float seconds)
	{
		// Seconds are rounded to a frame count: 0.5 s gives 30 frames, 0.01 s gives 0.6 and so 1
		// frame, 0.005 s gives 0.3 and so none, and negative seconds give none.
		for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--)
		{
			// Each Engine.Frame advances scaled and unscaled time and runs Awake, Start, triggers,
			// Update, coroutines and LateUpdate once.
			Engine.Frame(FrameTime);
		}
	}

	static void Run(string[] words)
	{
		// Every command takes at least one argument, so a line of one word or none prints the help
		// and does nothing else.
		if (words.Length < 2)
		{
			Console.WriteLine("commands: wait S, key NAME, axis NAME V, slider NAME V, send OBJECT MESSAGE, show OBJECT Component.member, show Type.member");
			return;
		}
		// The last word is always the value or member, and the words between it and the command
		// form the name: "axis Mouse X 1.5" gives the name "Mouse X" and the value 1.5, while
		// "wait 2" gives an empty name.
		string last = words[words.Length - 1];
		string name = string.Join(" ", words.Skip(1).Take(words.Length - 2));
		// This is parsed for every command; isNumber gates only the commands that need a number.
		bool isNumber = float.TryParse(last, out float value);
		// Only words[1] is looked up as an object, so send and show reach only objects with
		// one-word names; GameObject.Find skips inactive objects.
		GameObject target = GameObject.Find(words[1]);
		// This is null unless an active object with the full multi-word name exists and has a
		// Slider.
		Slider slider = GameObject.Find(name)?.GetComponent<Slider>();
		// The branches are checked in order, and each one needs its lookups to have succeeded; a
		// known command with a bad value, such as "wait soon", falls through to the error line.
		if (words[0] == "wait" && isNumber)
		{
			Wait(value);
		}
		else if (words[0] == "key" && Enum.TryParse(last, out KeyCode key))
		{
			Input.PressKey(key);
		}
		else if (words[0] == "axis" && isNumber)
		{
			// The axis keeps its value across frames until it is set again: "axis Vertical 1"
			// walks the player forward during every later wait until "axis Vertical 0".
			Input.SetAxis(name, value);
		}
		else if (words[0] == "slider" && isNumber && slider != null)
		{
			// The value is written at once, and no frame is run.
			slider.value = value;
		}
		else if (words[0] == "send" && target != null)
		{
			// This calls every matching zero-argument method on the target's behaviours; a method
			// that returns IEnumerator is started as a coroutine and runs its first step now.
			target.SendMessage(last);
		}
		else if (words[0] == "show")
		{
			Show(words, target);
		}
		else
		{
			Console.WriteLine("can't " + string.Join(" ", words) + ": no such command, name or value");
		}
	}

	/// <summary>
	/// Reads a value by reflection. With three or more words the path starts at a component of the
	/// named object; with two words it starts at a type, so only static members resolve.
	/// </summary>
	static void Show(string[] words, GameObject target)
	{
		// The last word is split on dots: "FirstPersonController.m_MouseLook.XSensitivity" gives
		// the component name followed by two member names, which are walked in turn.
		string[] path = words[words.Length - 1].Split('.');
		// Only components on the target itself count, matched by their simple type name;
		// components of its children are filtered out.
		object value = target?.GetComponentsInChildren<Component>().FirstOrDefault(c => c.gameObject == target && c.GetType().Name == path[0]);
		// In the two-word form the type is the first one with that simple name in the assembly
		// that defines Engine, as in "show Time.time"; otherwise it is the found component's type,
		// or null when no component was found.
		Type type = words.Length == 2 ? typeof(Engine).Assembly.GetTypes().FirstOrDefault(t => t.Name == path[0]) : value?.GetType();
		for (int i = 1; i < path.Length && type != null; i++)
		{
			MemberInfo member = null;
			// Each base type is searched with DeclaredOnly, because a plain lookup on the derived
			// type does not return private members declared on its bases; the nearest declaration
			// wins.
			for (Type owner = type; owner != null && member == null; owner = owner.BaseType)
			{
				member = owner.GetMember(path[i], BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m is FieldInfo || m is PropertyInfo);
			}
			// Static members ignore the object that is passed, so the two-word form can read them
			// with a null object.
			value = member is FieldInfo field ? field.GetValue(value) : (member as PropertyInfo)?.GetValue(value);
			// A missing member makes type null and stops the walk. A null value keeps going as
			// object, which has no fields, so "show X A.b.c" with b null prints the "no" line.
			type = member == null ? null : value?.GetType() ?? typeof(object);
		}
		// Null here means that the start type, the component or some member along the path was not
		// found.
		if (type == null)
		{
			Console.WriteLine("no " + string.Join(" ", words.Skip(1)));
		}
		else
		{
			// Collections other than strings print as a bracketed list of their items, such as
			// "[step1, step2, step3]" for the footstep clips; a null value prints as "null".
			Console.WriteLine(string.Join(" ", words.Skip(1)) + " = " + (value is IEnumerable list && !(value is string) ? "[" + string.Join(", ", list.Cast<object>()) + "]" : value ?? "null"));
		}
	}

	/// <summary>
	/// Builds the scene as the editor would have saved it; the player walks along +z.
	/// </summary>
	public static void BuildScene()
	{
		// The snapshot names given here are the ones FindSnapshot looks up below; a name that is
		// not listed would put null into a snapshots array.
		AudioMixer mixer = new AudioMixer("Mixer", "Grabbed", "Play", "Paused");

		// For top-level objects the coordinates are world positions: the player starts at the
		// origin and walks along +z past the triggers at z 3, 9 and 14 towards the wall at z 25.
		GameObject player = Make("Player", null, 0, 0, 0);
		player.tag = "Player";
		player.AddComponent<CharacterController>();
		// This one source serves FirstPersonController, whose Awake fetches the object's
		// AudioSource for footsteps, and it also serves the creak SoundArray below.
		AudioSource playerSource = player.AddComponent<AudioSource>();
		FirstPersonController fpsControl = player.AddComponent<FirstPersonController>();
		fpsControl.footstepSounds = Clips("step", 3);
		ExtraPlayerBehavior extra = player.AddComponent<ExtraPlayerBehavior>();
		// CamParent holds the eye height. FirstPersonController pitches the camera's parent for
		// vertical look and moves the camera's local position for head sway, so the camera must
		// stay a direct child of CamParent.
		GameObject camParent = Make("CamParent", player.transform, 0, 1.6f, 0);
		GameObject camera = Make("Camera", camParent.transform, 0, 0, 0);
		// FirstPersonController's Awake finds the camera through Camera.main, so this tag must be
		// set before the first frame.
		camera.tag = "MainCamera";
		Camera cam = camera.AddComponent<Camera>();
		camera.AddComponent<Animator>();
		camera.AddComponent<DepthOfField>();
		MotionBlur motionBlur = camera.AddComponent<MotionBlur>();
		ScreenSpaceAmbientOcclusion ssao = camera.AddComponent<ScreenSpaceAmbientOcclusion>();
		camera.AddComponent<EnableCameraDepthInForward>();
		camSoundRelay relay = camera.AddComponent<camSoundRelay>();
		relay.fpsControl = fpsControl;
		relay.extraBehavior = extra;
		// The follow point is a child of CamParent, so its world position starts at (0.3, 1.3,
		// 0.2), which is the eye height of 1.6 less 0.3. That is the same place as the separate
		// top-level Flashlight object below.
		GameObject flashlightPoint = Make("FlashlightPoint", camParent.transform, 0.3f, -0.3f, 0.2f);

		GameObject flashlightObject = Make("Flashlight", null, 0.3f, 1.3f, 0.2f);
		Light spotlight = flashlightObject.AddComponent<Light>();
		Flashlight flashlight = flashlightObject.AddComponent<Flashlight>();
		flashlight.followPoint = flashlightPoint.transform;
		flashlight.followStrength = 0.2f;

		GameObject directorObject = Make("Director", null, 0, 0, 0);
		Director director = directorObject.AddComponent<Director>();
		director.ssao = ssao;
		director.startFromBeginning = true;
		director.blackScreenFadeOutTime = 3;
		director.blackScreenFadeInTime = 4;
		director.creditsFadeInTime = 3;
		director.blackScreen = new Material("BlackScreen");
		director.creditsScreen = new Material("Credits");
		director.creditsRenderer = Make("CreditsScreen", directorObject.transform, 0, 0, 0).AddComponent<Renderer>();
		director.creditsRenderer.material = director.creditsScreen;
		director.fpsControl = fpsControl;
		director.extraBehavior = extra;
		director.bgDroning = Source("Droning", directorObject.transform, "droning");
		director.mixer = mixer;
		// The Director's array is ordered Grabbed, Play, Paused, while the player's array below is
		// ordered Play, Grabbed. Both arrays hold the same snapshot objects, so a transition made
		// by either script changes the weights the other sees.
		director.snapshots = new[] { mixer.FindSnapshot("Grabbed"), mixer.FindSnapshot("Play"), mixer.FindSnapshot("Paused") };
		director.menuFadeTime = 0.5f;
		director.menuBG = new Material("MenuBackground");
		director.menuFont = new Material("MenuFont");
		GameObject canvas = Make("Canvas", directorObject.transform, 0, 0, 0);
		director.canvas = canvas.AddComponent<Canvas>();
		// The event system is a bare object with no components, and the Director gets the
		// GameObject itself.
		director.eventSystem = Make("EventSystem", null, 0, 0, 0);
		director.mouseSlider = Make("MouseSlider", canvas.transform, 0, 0, 0).AddComponent<Slider>();
		director.mouseSlider.value = 2;
		director.volumeSlider = Make("VolumeSlider", canvas.transform, 0, 0, 0).AddComponent<Slider>();
		director.volumeSlider.value = 1;
		// The pause source starts without a clip; the pause and unpause clips are handed to the
		// Director separately.
		director.bgPause = Source("PauseSound", directorObject.transform, null);
		director.clipPause = Clip("pause");
		director.clipUnPause = Clip("unpause");

		extra.camParent = camParent.transform;
		extra.cam = cam;
		extra.spotlight = spotlight;
		extra.bgDroning = director.bgDroning;
		extra.bgSound = Source("Sound", directorObject.transform, null);
		extra.bgReverbBass = Clip("reverbBass");
		extra.lisaKill = Clip("lisaKill");
		extra.playerFall = Clip("playerFall");
		// The creaks share the player's source with the footsteps.
		extra.creaks = Sounds(player, playerSource, "creak");
		extra.zoomFOV = 30;
		extra.zoomInSpeed = 40;
		extra.zoomOutSpeed = 60;
		extra.tiltRotate = 10;
		extra.tiltPos = new Vector3(0.3f, 1.55f, 0);
		extra.tiltTime = 0.4f;
		extra.dofYRotCeiling = 20;
		extra.dofXRotCeiling = 20;
		extra.dofChangeCloseSpeed = 10;
		extra.dofChangeFarSpeed = 5;
		extra.dofMaxDistance = 30;
		extra.dofMinDistance = 1;
		extra.maxAperture = 0.8f;
		extra.minAperture = 0.2f;
		extra.flashlight = flashlight;
		extra.motionBlur = motionBlur;
		extra.mixer = mixer;
		extra.snapshots = new[] { mixer.FindSnapshot("Play"), mixer.FindSnapshot("Grabbed") };

		// Lisa stands at z 16, two units past the grab trigger.
		GameObject lisaObject = Make("Lisa", null, 0, 0, 16);
		lisaObject.AddComponent<Animator>();
		Lisa lisa = lisaObject.AddComponent<Lisa>();
		lisa.body = Make("Body", lisaObject.transform, 0, 0, 0).AddComponent<Renderer>();
		lisa.handBone = Make("Hand", lisaObject.transform, 0, 1.5f, 0.5f).transform;
		lisa.headBone = Make("Head", lisaObject.transform, 0, 1.7f, 0).transform;
		lisa.camLookScript = fpsControl;
		lisa.playerBehavior = extra;
		// Lamp makes each light a top-level object, so these x, y, z values are world positions.
		lisa.spotLight = Lamp("LisaSpotlight", 0, 3, 16);
		lisa.spotlightFlare = lisa.spotLight.gameObject.AddComponent<LensFlare>();
		lisa.light1 = Lamp("Light1", 0, 3, 10);
		lisa.light2 = Lamp("Light2", 2, 3, 18);
		lisa.flare1 = lisa.light2.gameObject.AddComponent<LensFlare>();
		lisa.lamp = Lamp("Lamp", -2, 1, 18);
		lisa.hallwayLamp = Lamp("HallwayLamp", 0, 3, 20);
		lisa.flare2 = lisa.hallwayLamp.gameObject.AddComponent<LensFlare>();
		GameObject crying = Make("Crying", lisaObject.transform, 0, 1, 0);
		lisa.crying = Sounds(crying, crying.AddComponent<AudioSource>(), "crying");
		lisa.crying.fadeIn = true;
		lisa.crying.fadeInTime = 2;
		// Bulb makes a child at zero offset with a Renderer and returns its Transform, so each
		// bulb sits exactly on its light.
		lisa.hallwayLampLightbulb = Bulb("HallwayBulb", lisa.hallwayLamp.transform);
		lisa.lampTransform = Bulb("LampShade", lisa.lamp.transform);
		lisa.secondLightTransform = Bulb("SecondBulb", lisa.light2.transform);
		lisa.chandelierBulb = Bulb("Chandelier", lisa.light1.transform);
		lisa.hallwayLightBuzzing = Source("HallwayBuzzing", lisa.hallwayLamp.transform, "buzzing");
		lisa.secondLightBuzzing = Source("SecondBuzzing", lisa.light2.transform, "buzzing");
		lisa.eating = Source("Eating", lisaObject.transform, "eating");
		lisa.headShakeDelta = 3;
		extra.lisaHeadBone = lisa.headBone;
		flashlight.lisaHeadBone = lisa.headBone;

		// The woman starts three units behind the player, at z -3.
		GameObject womanObject = Make("Woman", null, 0, 0, -3);
		womanObject.AddComponent<Animator>();
		woman follower = womanObject.AddComponent<woman>();
		follower.body = Make("WomanBody", womanObject.transform, 0, 0, 0).AddComponent<Renderer>();
		follower.player = player.transform;
		follower.distanceBehindPlayer = 2;
		// The shoe steps and the bare-foot steps share this one source on the woman.
		AudioSource steps = womanObject.AddComponent<AudioSource>();
		follower.shoeSteps = Sounds(womanObject, steps, "shoeStep");
		follower.footSteps = Sounds(womanObject, steps, "footStep");
		AudioSource cryingSource = Source("CryingSource", null, "womanCrying");
		// This is set after Source has placed the object at the origin; because the object has no
		// parent, this is its world position.
		cryingSource.transform.localPosition = new Vector3(0, 1, -6.02f);
		cryingSource.volume = 0.8f;
		womanCryingPosChanger changer = cryingSource.gameObject.AddComponent<womanCryingPosChanger>();
		changer.player = player.transform;
		changer.sound = cryingSource;
		changer.secondaryVolume = 0.5f;

		// The room is at (4, 0, 6), and its lamps are top-level lights placed above it.
		GameObject room = Make("Cockroaches", null, 4, 0, 6);
		Cockroaches cockroaches = room.AddComponent<Cockroaches>();
		cockroaches.spotlight = Lamp("RoomSpotlight", 4, 3, 6);
		cockroaches.spotlight.intensity = 2;
		cockroaches.flare = cockroaches.spotlight.gameObject.AddComponent<LensFlare>();
		cockroaches.pointLight = Lamp("RoomPointLight", 4, 2, 6);
		// Bulb returns a Transform, so the Renderer it added is fetched back from the same object.
		cockroaches.lightBulb = Bulb("RoomBulb", cockroaches.spotlight.transform).GetComponent<Renderer>();
		cockroaches.cockroachesParent = Make("Roaches", room.transform, 0, 0, 0).transform;
		for (int i = 1; i <= 3; i++)
		{
			// The roaches sit 0.3 apart in local x under Roaches, which sits at the room's
			// position, so their world x values are 4.3, 4.6 and 4.9.
			GameObject roach = Make("Cockroach" + i, cockroaches.cockroachesParent, i * 0.3f, 0, 0);
			roach.AddComponent<Animator>();
			roach.AddComponent<Renderer>();
			roach.AddComponent<Cockroach>();
			Bulb("Legs" + i, roach.transform);
		}

		GameObject door = Make("Door", null, -1, 0, 9);
		door.AddComponent<Animation>();
		AudioSource doorSource = door.AddComponent<AudioSource>();
		// The bang SoundArray stays on the door and plays through the door's source; the returned
		// component is not kept.
		Sounds(door, doorSource, "bang");
		DoorBang doorBang = door.AddComponent<DoorBang>();
		doorBang.collide = Clip("doorCollide");
		doorBang.numberOfBangs = 3;
		doorBang.timeBetweenBangs = 0.6f;
		GameObject doorTrigger = Make("DoorTrigger", null, 0, 1, 9);
		// This is a trigger box 3 wide, 3 high and 1 deep around z 9, and DoorBang keeps the
		// collider itself.
		doorBang.doorCollide = Box(doorTrigger, new Vector3(3, 3, 1), true);
		doorTrigger.AddComponent<doorCollide>().sound = doorSource;

		GameObject bottle = Make("Bottle", null, 1, 0, 5);
		AudioSource bottleSource = bottle.AddComponent<AudioSource>();
		bottle.AddComponent<PlayAudio>();
		RollingBottle rollingBottle = bottle.AddComponent<RollingBottle>();
		rollingBottle.bottleFall = Clip("bottleFall");
		rollingBottle.bottleRoll = Clip("bottleRoll");
		bottleSource.clip = rollingBottle.bottleRoll;

		Light flickerLight = Lamp("FlickerLamp", -1, 2.5f, 12);
		flickerLight.intensity = 2;
		LightFlicker flicker = flickerLight.gameObject.AddComponent<LightFlicker>();
		flicker.highFloorPercent = 0.8f;
		flicker.highCeilingPercent = 1;
		flicker.lowFloorPercent = 0.1f;
		flicker.lowCeilingPercent = 0.3f;
		flicker.flickerDeltaFloor = 0.05f;
		flicker.flickerDeltaCeiling = 0.2f;
		flicker.emitter = Bulb("FlickerBulb", flickerLight.transform);

		// The grab trigger starts disabled; the first trigger sends it "enableTrigger".
		GameObject grabTrigger = Make("GrabTrigger", null, 0, 1, 14);
		Box(grabTrigger, new Vector3(4, 3, 1), true);
		Trigger grab = grabTrigger.AddComponent<Trigger>();
		grab.startDisabled = true;
		// Targets and messages pair by index: Lisa gets "grabPlayer" and the Director gets
		// "playerIsGrabbed".
		grab.targets = new[] { lisaObject, directorObject };
		grab.messages = new[] { "grabPlayer", "playerIsGrabbed" };
		grab.timeDelays = new float[0];

		GameObject firstTriggerObject = Make("FirstTrigger", null, 0, 1, 3);
		Box(firstTriggerObject, new Vector3(4, 3, 1), true);
		Trigger firstTrigger = firstTriggerObject.AddComponent<Trigger>();
		firstTrigger.oneTime = true;
		// Targets pair by index with messages and delays: the room gets "turnLightsOff" and the
		// grab trigger gets "enableTrigger", both with delay 0, and the door gets "startBangs"
		// with delay 1.
		firstTrigger.targets = new[] { room, grabTrigger, door };
		firstTrigger.messages = new[] { "turnLightsOff", "enableTrigger", "startBangs" };
		firstTrigger.timeDelays = new[] { 0f, 0f, 1f };

		// The wall is a solid box, not a trigger, 10 wide across the path at z 25.
		Box(Make("Wall", null, 0, 1.5f, 25), new Vector3(10, 3, 0.5f), false);
	}

	static GameObject Make(string name, Transform parent, float x, float y, float z)
	{
		GameObject made = new GameObject(name);
		// The parent is set first, and its setter keeps the world position; the next line then
		// overwrites localPosition, so x, y, z end up relative to the parent. In the other order,
		// the setter would turn those coordinates into world ones.
		made.transform.parent = parent;
		made.transform.localPosition = new Vector3(x, y, z);
		return made;
	}

	/// <summary>
	/// A blank placeholder clip one second long.
	/// </summary>
	static AudioClip Clip(string name) => AudioClip.Create(name, 44100, 1, 44100, false);

	/// <summary>
	/// Names are numbered from 1: Clips("step", 3) gives step1, step2 and step3, and a count of 0
	/// gives an empty array.
	/// </summary>
	static AudioClip[] Clips(string name, int count) => Enumerable.Range(1, count).Select(i => Clip(name + i)).ToArray();

	static AudioSource Source(string name, Transform parent, string clip)
	{
		AudioSource source = Make(name, parent, 0, 0, 0).AddComponent<AudioSource>();
		// A null clip name leaves the source without a clip.
		source.clip = clip == null ? null : Clip(clip);
		return source;
	}

	static SoundArray Sounds(GameObject owner, AudioSource source, string clips)
	{
		SoundArray sounds = owner.AddComponent<SoundArray>();
		sounds.audioSource = source;
		// Every SoundArray made here gets exactly three clips.
		sounds.sounds = Clips(clips, 3);
		return sounds;
	}

	static Light Lamp(string name, float x, float y, float z) => Make(name, null, x, y, z).AddComponent<Light>();

	static Transform Bulb(string name, Transform parent) => Make(name, parent, 0, 0, 0).AddComponent<Renderer>().transform;

	static BoxCollider Box(GameObject owner, Vector3 size, bool isTrigger)
	{
		BoxCollider box = owner.AddComponent<BoxCollider>();
		box.size = size;
		// True makes a trigger volume, and false makes a solid box, as for the wall.
		box.isTrigger = isTrigger;
		return box;
	}
}
