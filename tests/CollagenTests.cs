using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class CollagenTests : StandIn, System.IDisposable
{
	// The collagen scene of the start scene, as the host makes it.
	CS_GlobalControl global;
	CS_StartControl start;
	CS_ChromosomeControl chromosome;
	CS_DNAControl dna;
	CS_ERControl er;
	CS_CollagenCombineControl combine;
	MicronutrientSlider micronutrients;
	CoreUISpeedSlider speed;

	// The log of the player loop, where an exception in a message ends up.
	readonly System.IO.StringWriter log = new System.IO.StringWriter();
	readonly System.IO.TextWriter console = System.Console.Out;

	void System.IDisposable.Dispose()
	{
		System.Console.SetOut(console);
		Dispose();
	}

	void AssertNoExceptionLogged()
	{
		string text = log.ToString();
		int at = text.IndexOf("Exception: ");
		Assert.True(at < 0, at < 0 ? null : text.Substring(at, System.Math.Min(1000, text.Length - at)));
	}

	/// <summary>The start scene as the player loads it, after its first frame.</summary>
	void StartScene()
	{
		System.Console.SetOut(log);
		SetStatic(typeof(CoreSceneManager), "_currentSceneEstimated", false);
		System.Action<string> makeScene = name => SceneObjects.Make(name);
		StandInPlayer.sceneLoaded += makeScene;
		StandInPlayer.LoadScene(CoreSceneData.startScene.sceneName);
		StandInPlayer.sceneLoaded -= makeScene;
		StandInPlayer.Frame();
		global = Object.FindObjectOfType<CS_GlobalControl>();
		start = global.startControl;
		chromosome = global.chromosomeControl;
		dna = global.dNAControl;
		er = global.eRControl;
		combine = global.combineControl;
		micronutrients = MicronutrientSlider.instance;
		speed = CoreUISpeedSlider.instance;
	}

	/// <summary>A click as the event system hands it to the button, once the button can take it.</summary>
	static void Click(CoreUIButton button)
	{
		RunUntil(() => button.GetComponent<CanvasGroup>().interactable, 60);
		Pointer.Click(button.gameObject);
	}

	static float Zoom(CoreCameraTransitionInstance t)
	{
		return t.coreCameraTransition.goalValues.zoom;
	}

	static float CameraZoom()
	{
		return CoreCamera.instance.GetValues().zoom;
	}

	[Fact]
	public void StagesFollowEachOtherWithTheirIntrosEventsAndCameras()
	{
		StartScene();
		CoreUIEventButton previousButton = global.previousStateButton, nextButton = global.nextStateButton, switchButton = global.switchViewButton;
		CoreUIEventButton skipButton = global.skipIntroButton.GetComponent<CoreUIEventButton>();
		Assert.Equal(CS_GlobalControl.States.Start, global.state);
		Assert.True(start.cell.activeSelf);
		Assert.Equal(Zoom(start.transStart), CameraZoom());
		Assert.False(micronutrients.hidden);
		Assert.True(speed.hidden);
		Assert.False(previousButton.interactable);
		Assert.True(switchButton.hidden);

		// Forward from the start the chromosome stage plays its intro; skipping it snaps the camera.
		Click(nextButton);
		Assert.Equal(CS_GlobalControl.States.Chromosome, global.state);
		Assert.True(chromosome.transToVitC.isPlaying);
		Assert.False(global.skipIntroButton.hidden);
		Assert.False(switchButton.interactable);
		Click(skipButton);
		Assert.Equal(Zoom(chromosome.transToChromosome), CameraZoom());
		Assert.True(global.skipIntroButton.hidden);
		Assert.True(switchButton.interactable);
		Assert.False(start.cell.activeSelf);
		Assert.False(chromosome.eventButtons[0].hidden);
		Click(chromosome.eventButtons[1]);
		Assert.True(chromosome.showVitC.isPlaying);
		Assert.True(chromosome.eventButtons[1].isActive);
		Click(switchButton);
		Assert.True(chromosome.showChromosome.isPlaying);
		Assert.True(chromosome.eventButtons[0].isActive);

		// The DNA intro zooms to the vitamin C, unwinds the DNA and then makes RNA.
		Click(nextButton);
		Assert.Equal(CS_GlobalControl.States.DNA, global.state);
		Assert.True(dna.transZoomToVitC.isPlaying);
		Assert.True(micronutrients.hidden);
		RunUntil(() => dna.transOverlook.isPlaying, 200);
		Assert.True(dna.polymerasis.activeSelf);
		Assert.False(chromosome.cellCoreInside.activeSelf);
		RunUntil(() => !speed.hidden, 600);
		Assert.True(global.skipIntroButton.hidden);
		Click(dna.eventButtons[2]);
		Assert.True(dna.transPolymeraseCloseUp.isPlaying);
		Click(switchButton);
		Assert.True(dna.transFreeBaseCloseUp.isPlaying);
		Assert.True(dna.eventButtons[3].isActive);

		// The reticulum's intro follows the DNA stage; skipped, the factories start at once.
		Click(nextButton);
		Assert.Equal(CS_GlobalControl.States.ER, global.state);
		Assert.True(dna.transQuickOverlook.isPlaying);
		Click(skipButton);
		Assert.Equal(Zoom(er.transTranslation), CameraZoom());
		Assert.True(er.factory1.gameObject.activeSelf);
		StandInPlayer.Frame();
		Assert.NotNull(er.factory1.GetVitCOfInterest());
		Assert.False(dna.polymerasis.activeSelf);
		Assert.False(micronutrients.hidden);
		Click(er.eventButtons[2]);
		Assert.True(er.transGetHO.isPlaying);
		Click(switchButton);
		Assert.True(er.transVitCCloseUp.isPlaying);

		// The combine stage begins with the reticulum twisting its chains and ends the flow.
		Click(nextButton);
		Assert.Equal(CS_GlobalControl.States.Combine, global.state);
		Assert.True(er.transVerdrillung.isPlaying);
		Assert.False(nextButton.interactable);
		Click(skipButton);
		Assert.False(er.factory1.gameObject.activeSelf);
		Assert.Equal(Zoom(combine.transStartQuick), CameraZoom());
		Assert.True(combine.outerCollagenControl.gameObject.activeSelf);
		Click(combine.eventButtons[3]);
		Assert.Same(combine.outerCollagenControl.GetVitc2Transform(), combine.transVitCCloseUp.coreCameraTransition.goalValues.centerTransform);
		Assert.True(combine.eventButtons[3].isActive);

		// Back to the reticulum: no intro, and the combine stage is cleared.
		Click(previousButton);
		Assert.Equal(CS_GlobalControl.States.ER, global.state);
		Assert.True(global.skipIntroButton.hidden);
		Assert.False(combine.cell.activeSelf);
		Assert.True(er.factory1.gameObject.activeSelf);
		AssertNoExceptionLogged();
	}

	[Fact]
	public void AnEntryOfTheSceneSelectionSetsItsStage()
	{
		StartScene();
		Object.FindObjectOfType<CoreUIMainInfoboxPanelContent>().sceneSelectionButton.onClick.Invoke();
		StandInPlayer.Frame();
		CoreUISceneSelectionButton entry = Object.FindObjectsOfType<CoreUISceneSelectionButton>().First(b => b.coreSceneLink != null && b.coreSceneLink.stateName == "DNA");
		entry.button.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		RunUntil(() => global.state == CS_GlobalControl.States.DNA, 120);
		Assert.Equal("DNA", CoreSceneController.currentState);
		Assert.False(start.cell.activeSelf);
		Assert.True(dna.polymerasis.activeSelf);
		Assert.True(global.skipIntroButton.hidden);
		AssertNoExceptionLogged();
	}

	[Fact]
	public void AlphaChainsAreBuiltTurnedOntoTheDrillSplineAndFlyOffGettingTheirBridges()
	{
		StartScene();
		global.SetState("ER", true);
		// The reticulum hands its production to the factories; stopped by the speed slider, it is set here.
		speed.value = 0f;
		micronutrients.slider.value = 0.5f;
		TranslationFactoryControl factory = er.factory1;
		StandInPlayer.Frame();
		ACollControl[] strands = factory.GetComponentsInChildren<ACollControl>();
		Assert.Equal(new[] { ACollControl.ACollState.BUILD, ACollControl.ACollState.GET_HO, ACollControl.ACollState.FLY }, strands.Select(a => a.state));
		for (float p = 0f; p <= 1f; p += 0.05f)
		{
			er.productionPercent = p;
			StandInPlayer.Frame();
		}

		// Every third of the 30 parts carries a bridge; the slider's half of them shows its vitamin C.
		Renderer[] vitCs = factory.transform.Cast<Transform>().Where(t => t.name == "VitC").Select(t => t.GetComponent<Renderer>()).ToArray();
		Assert.Equal(30, vitCs.Length);
		Assert.Equal(15, vitCs.Count(r => r.enabled));

		// With full vitamin C the drill spline keeps still. The wrap steps every strand on: the one built now sits on the drill
		// spline, its front 30 parts from the end.
		micronutrients.slider.value = 1f;
		er.productionPercent = 0.45f;
		StandInPlayer.Frame();
		Assert.Equal(new[] { ACollControl.ACollState.GET_HO, ACollControl.ACollState.FLY, ACollControl.ACollState.BUILD }, strands.Select(a => a.state));
		StandInPlayer.Frame();
		Assert.Equal(0f, Vector3.Distance(new Vector3(1, 0, 70), strands[0].GetFlyOutTransform().position), 2);
		Assert.Same(strands[1].GetFlyOutTransform(), factory.currentlyFlyingOutFrontTransform);
		float flownAt045 = strands[1].GetFlyOutTransform().position.x;
		Assert.True(flownAt045 > 1f);

		// The OH bridge of interest has bound to a part of the chain getting its bridges, 0.02 above it.
		Transform bridge = factory.GetOHBridgeOfInterest();
		Assert.Same(strands[0].GetVisibleOH(), bridge);
		float nearest = strands[0].transform.Cast<Transform>().Where(t => t.name.StartsWith("AminoAcid")).Min(t => Vector3.Distance(t.position, bridge.position));
		Assert.InRange(nearest, 0f, 0.025f);
		// From 0.6 the strand being built is the one whose bridges get their vitamin C.
		er.productionPercent = 0.7f;
		StandInPlayer.Frame();
		Assert.True(strands[1].GetFlyOutTransform().position.x - flownAt045 > 5f);
		Assert.Same(strands[2].GetVisibleVitC(), factory.GetVitCOfInterest());
		AssertNoExceptionLogged();
	}

	[Fact]
	public void TubeIsLaidAlongItsSplineAndCarriesTransportersAlongIt()
	{
		System.Console.SetOut(log);
		// A tube of no scene of the program: made here, its transporter kept active under an inactive holder as an asset is.
		Transform root = new GameObject("root").transform, assets = new GameObject("assets").transform;
		root.gameObject.SetActive(false);
		assets.gameObject.SetActive(false);
		GameObject Go(string name, Transform parent) { GameObject go = new GameObject(name); go.transform.SetParent(parent, false); return go; }
		TubeAlongSpline tube = Go("tube", root).AddComponent<TubeAlongSpline>();
		tube.spline = Go("spline", root).AddComponent<Spline>();
		tube.startPoint = Go("start", root).transform;
		tube.endPoint = Go("end", root).transform;
		tube.endPoint.position = new Vector3(0, 0, 20);
		tube.splineParts = 5;
		tube.splineRandomRadius = 0f;
		GameObject transporter = Go("transporter", assets);
		Animation animation = transporter.AddComponent<Animation>();
		animation.clip = new AnimationClip { name = "walk" };
		tube.transporterPrefab = transporter;
		root.gameObject.SetActive(true);
		StandInPlayer.Frame();

		// Four parts of at most 5 units; the mesh is a ring of the radius around the line.
		Transform[] parts = tube.transform.Cast<Transform>().Where(t => t.name.StartsWith("part ")).ToArray();
		Assert.Equal(4, parts.Length);
		Mesh mesh = parts[1].Find("maxDetail").GetComponent<MeshFilter>().sharedMesh;
		Assert.Equal(6 * 17, mesh.vertexCount);
		Assert.All(mesh.vertices, v => Assert.Equal(0.5f, new Vector3(v.x, v.y, 0).magnitude, 3));
		Assert.Equal(5f, mesh.vertices.Min(v => v.z), 3);
		Assert.Equal(10f, mesh.vertices.Max(v => v.z), 3);

		// Transporters every 4.8 units move at speed 1; the one at the end leaves and a new one starts when the last is 4.8 in.
		float[] Along() => tube.transform.Cast<Transform>().Where(t => t.name.StartsWith("transporter")).Select(t => t.position.z).OrderBy(z => z).ToArray();
		Assert.Equal(new[] { 0f, 4.8f, 9.6f, 14.4f, 19.2f }, Along().Select(z => (float)System.Math.Round(z - Time.deltaTime, 2)));
		StandInPlayer.Frames(60);
		Assert.Equal(4, Along().Length);
		StandInPlayer.Frames(4 * 60);
		Assert.Equal(5, Along().Length);
		Assert.InRange(Along()[0], 0f, 0.3f);
		AssertNoExceptionLogged();
	}

	[Fact]
	public void IntrosFollowTheProductionCycleOfTheStageBefore()
	{
		StartScene();
		global.SetState("DNA", true);
		speed.value = 10f;
		RNAControl[] rnas = dna.gameObject.GetComponentsInChildren<RNAControl>(true);
		Assert.Equal(2, rnas.Length);
		RNAControl.RNAState firstState = rnas[0].state;
		Assert.NotEqual(firstState, rnas[1].state);

		// A DNA cycle wraps keeping its overshoot, and the two RNA strands swap building and flying out.
		float last = dna.productionPercent;
		bool wrapped = false;
		RunUntil(() => { wrapped |= dna.productionPercent < last; last = dna.productionPercent; return wrapped; }, 300);
		Assert.InRange(dna.productionPercent, 0.0001f, 0.01f);
		Assert.NotEqual(firstState, rnas[0].state);
		Assert.Equal(dna.productionPercent, rnas[1].productionPercent);
		Assert.Same(dna.currentlyFlyingRNA, rnas.First(r => r.state == RNAControl.RNAState.FLY_OUT));
		// A strand flying out hides its marker, unless the camera follows it.
		StandInPlayer.Frame();
		Assert.True(dna.currentlyFlyingRNA.marker.hidden);

		// The reticulum's intro waits for the next wrap, follows the front of the RNA flying out, whose marker then shows, and starts
		// the reticulum at 0.9 of that cycle.
		Click(global.nextStateButton);
		RunUntil(() => er.transBindToRNA.isPlaying, 300);
		Assert.Same(dna.currentlyFlyingRNA.GetFrontTransform(), er.transBindToRNA.coreCameraTransition.goalValues.centerTransform);
		StandInPlayer.Frame();
		Assert.False(dna.currentlyFlyingRNA.marker.hidden);
		RunUntil(() => er.factory1.gameObject.activeSelf, 1200);
		Assert.Equal(0f, dna.productionPercent);
		Assert.True(er.transTranslation.isPlaying);
		Assert.True(global.skipIntroButton.hidden);

		// The combine intro waits for the reticulum's wrap and follows the alpha chain flying off, then builds the collagen.
		Click(global.nextStateButton);
		RunUntil(() => combine.transBindToCollagene.isPlaying, 1200);
		Assert.Same(er.factory1.currentlyFlyingOutFrontTransform, combine.transBindToCollagene.coreCameraTransition.goalValues.centerTransform);
		RunUntil(() => combine.transStart.isPlaying, 1200);
		Assert.False(er.factory1.gameObject.activeSelf);
		Assert.True(combine.eventButtons[0].hidden);
		RunUntil(() => global.skipIntroButton.hidden, 300);
		Assert.False(combine.eventButtons[0].hidden);
		AssertNoExceptionLogged();
	}

	[Fact]
	public void MicronutrientSliderSetsTheShareOfEachStage()
	{
		StartScene();
		micronutrients.slider.value = 0.35f;

		// Of 10 other chromosomes 0 to 3 take up vitamin C; 7 of 20 free vitamin C show.
		global.SetState("Chromosome", true);
		StandInPlayer.Frame();
		Assert.Equal(new[] { true, true, true, true, false, false, false, false, false, false }, chromosome.otherChromosomeControls.Select(c => c.IsAnimating()));
		Assert.Equal(7, chromosome.freeVitCs.transform.Cast<Transform>().Count(t => t.gameObject.activeSelf));

		// Less vitamin C shakes the drill splines more: 4 units at none, 0 at full.
		global.SetState("ER", true);
		StandInPlayer.Frame();
		Assert.All(er.drillSplines.GetComponentsInChildren<DNATestSplineNodeMove>(), m => Assert.Equal(2.6f, m.movementStrength, 4));

		// Outside the cell 174 of the 499 free vitamin C show; the molecules and fibrils left to chance are activated by the
		// same share, every fourth and the special ones always, also when the stage is built again.
		global.SetState("Combine", true);
		global.SetState("ER", true);
		global.SetState("Combine", true);
		StandInPlayer.Frame();
		Assert.Equal(174, combine.transform.Cast<Transform>().Count(t => t.name == "VitC(Clone)" && t.gameObject.activeSelf));
		Assert.Equal(6 + 7, combine.GetComponentsInChildren<CollagenOuterControl>().Count(c => c.activatedByVitamineC));
		Assert.Equal(10 + 11, combine.GetComponentsInChildren<CollagenFibrilleControl>().Count(c => c.activatedByVitamineC));
		Assert.Equal(1 + 4, combine.fiberSpline.transform.childCount);
		AssertNoExceptionLogged();
	}

	[Fact]
	public void PartsKeepToTheirSplines()
	{
		// In the DNA stage the chromosomes and the combine stage's molecules rest; each is set here alone.
		StartScene();
		global.SetState("DNA", true);
		CS_SingleChromosome single = chromosome.otherChromosomeControls[0];
		CollagenInnerControl inner = combine.collagenFloatControl;
		CollagenFiberControl fiber = combine.collagenFiberControl;
		CollagenOuterControl outer = combine.outerCollagenControl;
		foreach (Component c in new Component[] { single, inner, fiber, outer }) c.gameObject.SetActive(true);
		inner.floatingPosition = new Vector3(0, 5, 0);
		inner.productionPercent = -0.5f;
		fiber.bender.isPrefab = false;
		fiber.productionPercent = 0.5f;
		fiber.vitCPercent = 0f;
		outer.iAmSpecial = false;
		outer.goalPosition = new Vector3(0, 0, 10);
		outer.endPosition = new Vector3(0, 0, -10);
		outer.productionPercent = 0.45f;
		single.Reset();
		single.Init(true);
		StandInPlayer.Frame();

		// The vitamin C flies from the spline's end to its start in 4 seconds, then its halo grows and the DNA ball shows.
		Assert.True(single.vitamineC.transform.position.z > 39f);
		Assert.False(single.dnaBallControl.ball.gameObject.activeSelf);
		StandInPlayer.Frames(250);
		Assert.Equal(Vector3.zero, single.vitamineC.transform.position);
		Assert.True(single.dnaBallControl.ball.gameObject.activeSelf);
		Assert.True(single.vitamineCHalo.GetComponent<Renderer>().material.GetColor("_TintColor").r > 0f);

		// A collagen molecule waits hidden, floats, then leaves along the spline up to 0.96, where the outer collagen starts.
		Assert.False(inner.GetComponent<Renderer>().enabled);
		inner.productionPercent = 0.5f;
		StandInPlayer.Frame();
		Assert.True(inner.GetComponent<Renderer>().enabled);
		Assert.Equal(inner.floatingPosition, inner.transform.position);
		inner.productionPercent = 0.9999f;
		StandInPlayer.Frame();
		Assert.Equal(0f, Vector3.Distance(combine.flyOutSpline.GetPositionOnSpline(0.96f), inner.transform.position), 1);

		// Outside the cell a molecule reaches its place in the fibril by 0.4 and is taken in at 0.5, unless the camera follows it.
		Assert.Equal(outer.goalPosition, outer.transform.position);
		outer.productionPercent = 0.6f;
		StandInPlayer.Frame();
		Assert.False(outer.GetComponent<Renderer>().enabled);
		Assert.Equal(outer.endPosition, outer.transform.position);
		outer.iAmSpecial = true;
		StandInPlayer.Frame();
		Assert.True(outer.GetComponent<Renderer>().enabled);

		// A fiber's spline travels along the move spline and its mesh lies along it, half as thick without vitamin C.
		Assert.Equal(new Vector3(50, 0, 0), fiber.fiberSpline.transform.position);
		Vector3[] bent = fiber.GetComponent<MeshFilter>().sharedMesh.vertices.Select(v => fiber.transform.TransformPoint(v)).ToArray();
		Assert.Equal(0f, Vector3.Distance(new Vector3(50.5f, 0, 0), bent[0]), 3);
		Assert.Equal(0f, Vector3.Distance(new Vector3(50.5f, 0, 30), bent[1]), 3);
		AssertNoExceptionLogged();
	}
}
