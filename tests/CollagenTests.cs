using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CollagenTests : StandIn, System.IDisposable
{
	// The objects of the scene "additiveSceneTest" that the collagen stages' serialized fields name.
	CS_GlobalControl global;
	CS_StartControl start;
	CS_ChromosomeControl chromosome;
	CS_DNAControl dna;
	CS_ERControl er;
	CS_CollagenCombineControl combine;
	MicronutrientSlider micronutrients;
	CoreUISpeedSlider speed;
	CoreUIEventButton previousButton, nextButton, switchButton;

	// The scene's objects are made under an inactive root, so that each wakes once its fields are set, as in a loaded scene.
	static Transform root;

	// Prefabs are kept active under an inactive holder, so that their copies wake as copies of an asset do.
	static Transform assets;

	static GameObject Go(string name, Transform parent = null, bool shape = false)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent != null ? parent : root, false);
		if (shape) go.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material((Shader)null), new Material((Shader)null) };
		return go;
	}

	static T Add<T>(string name, Transform parent = null) where T : Component
	{
		return Go(name, parent).AddComponent<T>();
	}

	// A straight spline of evenly spaced nodes; moving nodes carry DNATestSplineNodeMove.
	static Spline Line(string name, Transform parent, Vector3 from, Vector3 to, int nodes = 4, bool moving = false)
	{
		Spline spline = Add<Spline>(name, parent);
		for (int i = 0; i < nodes; i++)
		{
			GameObject node = Go("node" + i, spline.transform);
			node.transform.position = Vector3.Lerp(from, to, i / (nodes - 1f));
			if (moving) node.AddComponent<DNATestSplineNodeMove>();
		}
		return spline;
	}

	// Each transition's goal is told apart by its zoom.
	static float zoomCount = 10;
	static CoreCameraTransitionInstance Trans(string name)
	{
		CoreCameraTransitionInstance t = Add<CoreCameraTransitionInstance>(name);
		t.coreCameraTransition.goalValues = new CoreCameraValues();
		t.coreCameraTransition.goalValues.zoom = zoomCount++;
		return t;
	}

	static GameObject UIObject(string name)
	{
		GameObject go = Go(name);
		go.AddComponent<RectTransform>();
		go.AddComponent<CanvasGroup>();
		return go;
	}

	static CoreUIEventButton Button(string eventName)
	{
		GameObject go = UIObject(eventName);
		go.AddComponent<Button>();
		CoreUIEventButton button = go.AddComponent<CoreUIEventButton>();
		button.coreUIWidget = go.AddComponent<CoreUIWidget>();
		button.eventName = eventName;
		return button;
	}

	static CoreUIEventButton[] Buttons(params string[] eventNames)
	{
		return eventNames.Select(Button).ToArray();
	}

	static T Slider<T>(float maxValue) where T : CoreUISlider
	{
		GameObject go = UIObject(typeof(T).Name);
		T slider = go.AddComponent<T>();
		slider.slider = Go("slider", go.transform).AddComponent<Slider>();
		slider.sliderArea = UIObject("area").GetComponent<RectTransform>();
		slider.sliderHandle = UIObject("handle").GetComponent<RectTransform>();
		slider.titleButton = Add<CoreUIButton>("title");
		slider.maxValue = maxValue;
		return slider;
	}

	static CS_SingleChromosome Chromosome(string name)
	{
		CS_SingleChromosome c = Go(name, null, true).AddComponent<CS_SingleChromosome>();
		c.chromosomeRenderer = c.GetComponent<Renderer>();
		c.vitamineC = Go("vitC", c.transform);
		c.vitamineCHalo = Go("halo", c.transform, true).transform;
		c.vitamineCSFlypline = Line("fly", c.transform, new Vector3(0, 0, 0), new Vector3(0, 0, 40));
		c.dnaBallControl = Add<DNABallControl>("dnaBall", c.transform);
		c.dnaBallControl.ball = Go("ball", c.dnaBallControl.transform).transform;
		return c;
	}

	static VitaminCBackgroundControl Background()
	{
		VitaminCBackgroundControl b = Add<VitaminCBackgroundControl>("freeVitCs");
		GameObject prefab = Go("freeVitC", assets);
		b.freeVitCPrefab = prefab.AddComponent<CS_FreeVitC>();
		b.freeVitCPrefab.halo = Go("halo", prefab.transform);
		b.count = 20;
		return b;
	}

	static ACollControl StrandPrefab()
	{
		GameObject part = Go("aminoAcid", assets);
		AminoAcidBridgeControl bridge = part.AddComponent<AminoAcidBridgeControl>();
		bridge.vitC = Go("vitC", part.transform, true);
		bridge.vitCGlow = Go("glow", part.transform, true);
		bridge.bridge = Go("bridge", part.transform, true);
		GameObject strand = Go("strand", assets);
		ACollControl a = strand.AddComponent<ACollControl>();
		a.partPrefabs = new[] { part };
		a.partCount = 30;
		a.partSize = 1f;
		a.waitAt = 0.5f;
		a.spline = Line("spline", strand.transform, Vector3.zero, new Vector3(0, 40, 0));
		a.marker = Add<CoreMarker>("marker", strand.transform);
		a.showMarker = true;
		return a;
	}

	static TranslationFactoryControl Factory(int index)
	{
		TranslationFactoryControl f = Add<TranslationFactoryControl>("factory" + index);
		f.strandPrefab = StrandPrefab();
		f.ribosome = Go("ribosome", f.transform).transform;
		f.drillSpline = Line("drill" + index, null, new Vector3(index, 0, 0), new Vector3(index, 0, 100), 6, true);
		f.markerBuildPosition = Go("markerBuild", f.transform).transform;
		return f;
	}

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

	void BeginScene()
	{
		System.Console.SetOut(log);
		SceneObjects.Make("additiveSceneTest");
		root = new GameObject("additiveSceneTest").transform;
		root.gameObject.SetActive(false);
		assets = new GameObject("assets").transform;
		assets.gameObject.SetActive(false);
		micronutrients = Slider<MicronutrientSlider>(1f);
		micronutrients.value = 1f;
	}

	void MakeScene()
	{
		BeginScene();
		speed = Slider<CoreUISpeedSlider>(10f);

		GameObject globalObject = Go("CS_GlobalControl");
		global = globalObject.AddComponent<CS_GlobalControl>();
		global.skipIntroButton = UIObject("skipIntro").AddComponent<CoreUIObject>();
		global.previousStateButton = previousButton = Button("CS_previousState");
		global.nextStateButton = nextButton = Button("CS_nextState");
		global.switchViewButton = switchButton = Button("CS_switchView");

		start = global.startControl = Add<CS_StartControl>("start");
		start.cell = Go("cell");
		start.freeVitCs = Background();
		start.transStart = Trans("transStart");
		start.mainChromosomeControl = Chromosome("mainChromosome");
		start.singleVitC = Go("singleVitC");
		start.cellCoreInner = Go("cellCoreInner");

		chromosome = global.chromosomeControl = Add<CS_ChromosomeControl>("chromosome");
		chromosome.freeVitCs = Background();
		chromosome.transToVitC = Trans("transToVitC");
		chromosome.transToChromosome = Trans("transToChromosome");
		chromosome.showChromosome = Trans("showChromosome");
		chromosome.showVitC = Trans("showVitC");
		chromosome.mainChromosomeControl = start.mainChromosomeControl;
		chromosome.otherChromosomeControls = Enumerable.Range(0, 10).Select(i => Chromosome("chromosome" + i)).ToArray();
		chromosome.startControl = start;
		chromosome.cellCoreInside = Go("cellCoreInside");
		chromosome.marker = Go("marker");
		chromosome.eventButtons = Buttons("CS_ch_chomosome", "CS_ch_vitC");

		dna = global.dNAControl = Add<CS_DNAControl>("dna");
		dna.chromosomeControl = chromosome;
		dna.dnaPartLeft1 = dna.dnaPartLeft2 = Go("left");
		dna.dnaPartRight1 = dna.dnaPartRight2 = Go("right");
		dna.partCount = 20;
		dna.freeBase = Go("freeBases");
		dna.freeBase1 = dna.freeBase2 = Go("freeBase");
		dna.freeBasesCount = 10;
		dna.freeBaseContainer = dna.freeBase.transform;
		dna.dnaBaseContainer = Go("dnaBases").transform;
		dna.polymerasis = Go("polymerase");
		dna.polymerasisAttractor = dna.polymerasis.transform;
		dna.polymerasisStart = Go("polymeraseStart").transform;
		dna.polymerasisEnd = Go("polymeraseEnd").transform;
		dna.spline = Line("dnaSpline", null, Vector3.zero, new Vector3(0, 0, 10), 4, true);
		dna.betweenSpline1 = Line("between1", null, Vector3.right, new Vector3(1, 0, 10));
		dna.betweenSpline2 = Line("between2", null, Vector3.right * 2, new Vector3(2, 0, 10));
		dna.endSpline = Line("end", null, Vector3.right * 3, new Vector3(3, 0, 10));
		dna.flyOutSpline = Line("rnaFlyOut", null, Vector3.zero, new Vector3(0, 50, 0));
		dna.vitamineC = Go("dnaVitC");
		dna.cellCoreInside = Go("dnaCellCore");
		GameObject rnaObject = Go("rna", assets);
		RNAControl rna = dna.rnaPrefab = rnaObject.AddComponent<RNAControl>();
		rna.dnaPartLeft1 = rna.dnaPartLeft2 = Go("rnaPart");
		rna.spline = Line("rnaSpline", rnaObject.transform, Vector3.zero, new Vector3(0, 0, 5), 20);
		rna.partCount = 10;
		rna.marker = Add<CoreMarker>("rnaMarker", rnaObject.transform);
		dna.transZoomToVitC = Trans("transZoomToVitC");
		dna.transTopView = Trans("transTopView");
		dna.transOverlook = Trans("transOverlook");
		dna.transQuickOverlook = Trans("transQuickOverlook");
		dna.transPolymeraseCloseUp = Trans("transPolymeraseCloseUp");
		dna.transVitCCloseUp = Trans("transVitCCloseUp");
		dna.transFreeBaseCloseUp = Trans("transFreeBaseCloseUp");
		dna.eventButtons = Buttons("CS_dna_overlook", "CS_dna_vitC", "CS_dna_polymerase", "CS_dna_freeBase");

		er = global.eRControl = Add<CS_ERControl>("er");
		er.dNAControl = dna;
		er.cell = Go("erCell");
		er.aminoAcid = Go("aminoAcid");
		er.factory1 = Factory(1);
		er.factory2 = Factory(2);
		er.factory3 = Factory(3);
		er.eRBackground = Go("erBackground");
		er.freeObjectPrefabs = new[] { Go("freeObject") };
		er.freeObjectCount = 10;
		er.drillSplines = Go("drillSplines");
		foreach (TranslationFactoryControl f in new[] { er.factory1, er.factory2, er.factory3 }) f.drillSpline.transform.SetParent(er.drillSplines.transform, true);
		er.transBindToRNA = Trans("transBindToRNA");
		er.transTranslationFar = Trans("transTranslationFar");
		er.transTranslation = Trans("transTranslation");
		er.transTranslationQuick = Trans("transTranslationQuick");
		er.transVitCCloseUp = Trans("erTransVitCCloseUp");
		er.transOHBridgeCloseUp = Trans("transOHBridgeCloseUp");
		er.transRibosomeCloseUp = Trans("transRibosomeCloseUp");
		er.transGetHO = Trans("transGetHO");
		er.transVerdrillung = Trans("transVerdrillung");
		er.collagenMarker = Add<CoreMarker>("collagenMarker");
		er.eventButtons = Buttons("CS_er_translation", "CS_er_ribosome", "CS_er_getHO", "CS_er_vitC", "CS_er_ohBridge", "CS_er_verdrillung");

		combine = global.combineControl = Add<CS_CollagenCombineControl>("combine");
		combine.erControl = er;
		combine.flyOutSpline = Line("collagenFlyOut", null, new Vector3(0, -30, -240), new Vector3(0, 0, -100));
		combine.collagenFloatControl = Go("inner", null, true).AddComponent<CollagenInnerControl>();
		combine.collagenFloatControl.flyOutSpline = combine.flyOutSpline;
		combine.outerCollagenControl = Go("outer", null, true).AddComponent<CollagenOuterControl>();
		combine.outerCollagenControl.vitCs = new[] { Go("vitC1", combine.outerCollagenControl.transform), Go("vitC2", combine.outerCollagenControl.transform) };
		combine.collagenFibrilleControl = Go("fibril", null, true).AddComponent<CollagenFibrilleControl>();
		combine.collagenFibrilleOneMatControl = Go("fibrilOneMat", null, true).AddComponent<CollagenFibrilleControl>();
		GameObject fiberObject = Go("fiber", null, true);
		Mesh rod = new Mesh();
		rod.vertices = new[] { new Vector3(1, 0, 0), new Vector3(-1, 0, 0), new Vector3(1, 0, 10), new Vector3(-1, 0, 10) };
		fiberObject.AddComponent<MeshFilter>().sharedMesh = rod;
		CollagenFiberControl fiber = combine.collagenFiberControl = fiberObject.AddComponent<CollagenFiberControl>();
		fiber.bender = fiberObject.AddComponent<SplineBender>();
		combine.fiberSpline = Go("fiberSplines");
		fiber.fiberSpline = Line("fiberSpline", combine.fiberSpline.transform, Vector3.zero, new Vector3(0, 0, 30));
		fiber.moveSpline = Line("fiberMoveSpline", null, Vector3.zero, new Vector3(100, 0, 0));
		combine.fiberMoveSpline = fiber.moveSpline.gameObject;
		combine.flowFibers = new CollagenFiberControl[0];
		combine.cell = Go("combineCell");
		combine.buildPosition = Go("buildPosition").transform;
		combine.buildFiberPosition = Go("buildFiberPosition").transform;
		combine.vitC = Go("combineVitC");
		combine.transBindToCollagene = Trans("transBindToCollagene");
		combine.transStartIntro = Trans("transStartIntro");
		combine.transStart = Trans("combineTransStart");
		combine.transStartQuick = Trans("transStartQuick");
		combine.transProductionState1 = Trans("transProductionState1");
		combine.transVitCCloseUp = Trans("combineTransVitCCloseUp");
		combine.transProductionState2 = Trans("transProductionState2");
		combine.transFollowFibrille = Trans("transFollowFibrille");
		combine.transProductionState3 = Trans("transProductionState3");
		combine.transOverview = Trans("transOverview");
		combine.transFollowProduction = Trans("transFollowProduction");
		combine.eventButtons = Buttons("CS_combine_overview", "CS_combine_start", "CS_combine_stage1", "CS_combine_vitCCloseUp", "CS_combine_followProduction");

		root.gameObject.SetActive(true);
		StandInPlayer.Frame();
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
		MakeScene();
		Assert.Equal(CS_GlobalControl.States.Start, global.state);
		Assert.True(start.cell.activeSelf);
		Assert.Equal(Zoom(start.transStart), CameraZoom());
		Assert.False(micronutrients.hidden);
		Assert.True(speed.hidden);
		Assert.False(previousButton.interactable);
		Assert.True(switchButton.hidden);

		// Forward from the start the chromosome stage plays its intro; skipping it snaps the camera.
		nextButton.Execute();
		Assert.Equal(CS_GlobalControl.States.Chromosome, global.state);
		Assert.True(chromosome.transToVitC.isPlaying);
		Assert.False(global.skipIntroButton.hidden);
		Assert.False(switchButton.interactable);
		CoreSceneController.TriggerGlobalEvent("CS_skipIntro");
		Assert.Equal(Zoom(chromosome.transToChromosome), CameraZoom());
		Assert.True(global.skipIntroButton.hidden);
		Assert.True(switchButton.interactable);
		Assert.False(start.cell.activeSelf);
		Assert.False(chromosome.eventButtons[0].hidden);
		CoreSceneController.TriggerGlobalEvent("CS_ch_vitC");
		Assert.True(chromosome.showVitC.isPlaying);
		Assert.True(chromosome.eventButtons[1].isActive);
		switchButton.Execute();
		Assert.True(chromosome.showChromosome.isPlaying);
		Assert.True(chromosome.eventButtons[0].isActive);

		// The DNA intro zooms to the vitamin C, unwinds the DNA and then makes RNA.
		nextButton.Execute();
		Assert.Equal(CS_GlobalControl.States.DNA, global.state);
		Assert.True(dna.transZoomToVitC.isPlaying);
		Assert.True(micronutrients.hidden);
		RunUntil(() => dna.transOverlook.isPlaying, 200);
		Assert.True(dna.polymerasis.activeSelf);
		Assert.False(chromosome.cellCoreInside.activeSelf);
		RunUntil(() => !speed.hidden, 600);
		Assert.True(global.skipIntroButton.hidden);
		Assert.False(dna.eventButtons[0].hidden);
		CoreSceneController.TriggerGlobalEvent("CS_dna_polymerase");
		Assert.True(dna.transPolymeraseCloseUp.isPlaying);
		switchButton.Execute();
		Assert.True(dna.transFreeBaseCloseUp.isPlaying);
		Assert.True(dna.eventButtons[3].isActive);

		// The reticulum's intro follows the DNA stage; skipped, the factories start at once.
		nextButton.Execute();
		Assert.Equal(CS_GlobalControl.States.ER, global.state);
		Assert.True(dna.transQuickOverlook.isPlaying);
		CoreSceneController.TriggerGlobalEvent("CS_skipIntro");
		Assert.Equal(Zoom(er.transTranslation), CameraZoom());
		Assert.True(er.factory1.gameObject.activeSelf);
		StandInPlayer.Frame();
		Assert.NotNull(er.factory1.GetVitCOfInterest());
		Assert.False(dna.polymerasis.activeSelf);
		Assert.False(micronutrients.hidden);
		CoreSceneController.TriggerGlobalEvent("CS_er_getHO");
		Assert.True(er.transGetHO.isPlaying);
		switchButton.Execute();
		Assert.True(er.transVitCCloseUp.isPlaying);

		// The combine stage begins with the reticulum twisting its chains and ends the flow.
		nextButton.Execute();
		Assert.Equal(CS_GlobalControl.States.Combine, global.state);
		Assert.True(er.transVerdrillung.isPlaying);
		Assert.False(nextButton.interactable);
		CoreSceneController.TriggerGlobalEvent("CS_skipIntro");
		Assert.False(er.factory1.gameObject.activeSelf);
		Assert.Equal(Zoom(combine.transStartQuick), CameraZoom());
		Assert.True(combine.outerCollagenControl.gameObject.activeSelf);
		CoreSceneController.TriggerGlobalEvent("CS_combine_vitCCloseUp");
		Assert.Same(combine.outerCollagenControl.GetVitc2Transform(), combine.transVitCCloseUp.coreCameraTransition.goalValues.centerTransform);
		Assert.True(combine.eventButtons[3].isActive);

		// Back to the reticulum: no intro, and the combine stage is cleared.
		previousButton.Execute();
		Assert.Equal(CS_GlobalControl.States.ER, global.state);
		Assert.True(global.skipIntroButton.hidden);
		Assert.False(combine.cell.activeSelf);
		Assert.True(er.factory1.gameObject.activeSelf);
		AssertNoExceptionLogged();
	}

	[Fact]
	public void AlphaChainsAreBuiltTurnedOntoTheDrillSplineAndFlyOffGettingTheirBridges()
	{
		BeginScene();
		micronutrients.value = 0.5f;
		TranslationFactoryControl factory = Factory(1);
		root.gameObject.SetActive(true);
		factory.Init();
		StandInPlayer.Frame();
		ACollControl[] strands = factory.GetComponentsInChildren<ACollControl>();
		Assert.Equal(new[] { ACollControl.ACollState.BUILD, ACollControl.ACollState.GET_HO, ACollControl.ACollState.FLY }, strands.Select(a => a.state));
		for (float p = 0f; p <= 1f; p += 0.05f)
		{
			factory.SetProductionPercent(p, 0.05f);
			StandInPlayer.Frame();
		}

		// Every third of the 30 parts carries a bridge; the slider's half of them shows its vitamin C.
		Renderer[] vitCs = factory.transform.Cast<Transform>().Where(t => t.name == "vitC").Select(t => t.GetComponent<Renderer>()).ToArray();
		Assert.Equal(30, vitCs.Length);
		Assert.Equal(15, vitCs.Count(r => r.enabled));

		// The wrap steps every strand on: the one built now sits on the drill spline, its front 30 parts from the end.
		factory.SetProductionPercent(0.45f, 0.05f);
		StandInPlayer.Frame();
		Assert.Equal(new[] { ACollControl.ACollState.GET_HO, ACollControl.ACollState.FLY, ACollControl.ACollState.BUILD }, strands.Select(a => a.state));
		Assert.Equal(0f, Vector3.Distance(new Vector3(1, 0, 70), strands[0].GetFlyOutTransform().position), 2);
		Assert.Same(strands[1].GetFlyOutTransform(), factory.currentlyFlyingOutFrontTransform);
		float flownAt045 = strands[1].GetFlyOutTransform().position.x;
		Assert.True(flownAt045 > 1f);

		// The OH bridge of interest has bound to a part of the chain getting its bridges, 0.02 above it.
		Transform bridge = factory.GetOHBridgeOfInterest();
		Assert.Same(strands[0].GetVisibleOH(), bridge);
		float nearest = strands[0].transform.Cast<Transform>().Where(t => t.name.StartsWith("aminoAcid")).Min(t => Vector3.Distance(t.position, bridge.position));
		Assert.InRange(nearest, 0f, 0.025f);
		// From 0.6 the strand being built is the one whose bridges get their vitamin C.
		factory.SetProductionPercent(0.7f, 0.05f);
		StandInPlayer.Frame();
		Assert.True(strands[1].GetFlyOutTransform().position.x - flownAt045 > 5f);
		Assert.Same(strands[2].GetVisibleVitC(), factory.GetVitCOfInterest());
		AssertNoExceptionLogged();
	}

	[Fact]
	public void TubeIsLaidAlongItsSplineAndCarriesTransportersAlongIt()
	{
		BeginScene();
		TubeAlongSpline tube = Add<TubeAlongSpline>("tube");
		tube.spline = Add<Spline>("spline");
		tube.startPoint = Go("start").transform;
		tube.endPoint = Go("end").transform;
		tube.endPoint.position = new Vector3(0, 0, 20);
		tube.splineParts = 5;
		tube.splineRandomRadius = 0f;
		GameObject transporter = Go("transporter", assets);
		Animation animation = transporter.AddComponent<Animation>();
		animation.clip = new AnimationClip { name = "walk" };
		tube.transporterPrefab = transporter;
		root.gameObject.SetActive(true);
		StandInPlayer.Frame();

		// Four parts of at most 5 units, each a group sized from its levels of detail (twice its length); the mesh is a ring of the radius around the line.
		Transform[] parts = tube.transform.Cast<Transform>().Where(t => t.name.StartsWith("part ")).ToArray();
		Assert.Equal(4, parts.Length);
		Assert.All(parts, part => Assert.Equal(10f, part.GetComponent<LODGroup>().size, 3));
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
		MakeScene();
		global.SetState("DNA", true);
		speed.value = 10f;
		RNAControl[] rnas = dna.GetComponentsInChildren<RNAControl>(true);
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

		// The reticulum's intro waits for the next wrap, follows the front of the RNA flying out, whose marker stays, and starts
		// the reticulum at 0.9 of that cycle.
		nextButton.Execute();
		RunUntil(() => er.transBindToRNA.isPlaying, 300);
		Assert.Same(dna.currentlyFlyingRNA.GetFrontTransform(), er.transBindToRNA.coreCameraTransition.goalValues.centerTransform);
		StandInPlayer.Frame();
		Assert.False(dna.currentlyFlyingRNA.marker.hidden);
		RunUntil(() => er.factory1.gameObject.activeSelf, 1200);
		Assert.Equal(0f, dna.productionPercent);
		Assert.True(er.transTranslation.isPlaying);
		Assert.True(global.skipIntroButton.hidden);

		// The combine intro waits for the reticulum's wrap and follows the alpha chain flying off, then builds the collagen.
		nextButton.Execute();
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
		MakeScene();
		micronutrients.value = 0.35f;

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
		Assert.Equal(174, root.Cast<Transform>().Count(t => t.name == "combineVitC(Clone)" && t.gameObject.activeSelf));
		Assert.Equal(6 + 7, root.GetComponentsInChildren<CollagenOuterControl>().Count(c => c.activatedByVitamineC));
		Assert.Equal(10 + 11, root.GetComponentsInChildren<CollagenFibrilleControl>().Count(c => c.activatedByVitamineC));
		Assert.Equal(1 + 4, combine.fiberSpline.transform.childCount);
		AssertNoExceptionLogged();
	}

	[Fact]
	public void PartsKeepToTheirSplines()
	{
		BeginScene();
		CS_SingleChromosome chromosome = Chromosome("chromosome");
		CollagenInnerControl inner = Go("inner", null, true).AddComponent<CollagenInnerControl>();
		inner.flyOutSpline = Line("flyOut", null, Vector3.zero, new Vector3(0, 0, 100));
		inner.floatingPosition = new Vector3(0, 5, 0);
		inner.productionPercent = -0.5f;
		CollagenFiberControl fiber = Go("fiber", null, true).AddComponent<CollagenFiberControl>();
		Mesh rod = new Mesh();
		rod.vertices = new[] { new Vector3(1, 0, 0), new Vector3(1, 0, 10) };
		fiber.gameObject.AddComponent<MeshFilter>().sharedMesh = rod;
		fiber.bender = fiber.gameObject.AddComponent<SplineBender>();
		fiber.bender.isPrefab = false;
		fiber.fiberSpline = Line("fiberSpline", null, Vector3.zero, new Vector3(0, 0, 30));
		fiber.moveSpline = Line("moveSpline", null, Vector3.zero, new Vector3(100, 0, 0));
		fiber.productionPercent = 0.5f;
		fiber.vitCPercent = 0f;
		CollagenOuterControl outer = Go("outer", null, true).AddComponent<CollagenOuterControl>();
		outer.vitCs = new GameObject[0];
		outer.goalPosition = new Vector3(0, 0, 10);
		outer.endPosition = new Vector3(0, 0, -10);
		outer.productionPercent = 0.45f;
		root.gameObject.SetActive(true);
		chromosome.Reset();
		chromosome.Init(true);
		StandInPlayer.Frame();

		// The vitamin C flies from the spline's end to its start in 4 seconds, then its halo grows and the DNA ball shows.
		Assert.True(chromosome.vitamineC.transform.position.z > 39f);
		Assert.False(chromosome.dnaBallControl.ball.gameObject.activeSelf);
		StandInPlayer.Frames(250);
		Assert.Equal(Vector3.zero, chromosome.vitamineC.transform.position);
		Assert.True(chromosome.dnaBallControl.ball.gameObject.activeSelf);
		Assert.True(chromosome.vitamineCHalo.GetComponent<Renderer>().material.GetColor("_TintColor").r > 0f);

		// A collagen molecule waits hidden, floats, then leaves along the spline up to 0.96, where the outer collagen starts.
		Assert.False(inner.GetComponent<Renderer>().enabled);
		inner.productionPercent = 0.5f;
		StandInPlayer.Frame();
		Assert.True(inner.GetComponent<Renderer>().enabled);
		Assert.Equal(inner.floatingPosition, inner.transform.position);
		inner.productionPercent = 0.9999f;
		StandInPlayer.Frame();
		Assert.Equal(0f, Vector3.Distance(new Vector3(0, 0, 96), inner.transform.position), 1);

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
