// The collagen scene that the start scene holds: CS_GlobalControl with its five stages (start,
// chromosome, DNA, reticulum, combine), their chromosomes, splines, molecules and camera transitions,
// and under a canvas the scene's controls: the micronutrient and speed sliders, the skip-intro,
// previous, next and switch-view buttons and each stage's view buttons, named after their events.
// Every field of the stages points at an object made here, as the scene sets it; what they copy
// comes from the prefabs in Resources "collagen/". The art is blank: empty objects, renderers with
// blank materials, and each camera transition's goal told apart by its zoom alone.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class CollagenObjects
{
	static Transform canvas;
	static float zoom;

	/// <summary>Makes the scene under an inactive root, so each script wakes once its fields are set.</summary>
	public static GameObject Make()
	{
		GameObject root = new GameObject("Collagen");
		root.SetActive(false);
		canvas = Go("CollagenUI", root.transform).AddComponent<RectTransform>();
		canvas.gameObject.AddComponent<Canvas>();
		zoom = 10;

		MicronutrientSlider micronutrients = Slider<MicronutrientSlider>("MicronutrientSlider", 1f);
		// The scene starts with the full supply.
		micronutrients.slider.value = 1f;
		Slider<CoreUISpeedSlider>("SpeedSlider", 10f);

		CS_GlobalControl global = Go("CS_GlobalControl", root.transform).AddComponent<CS_GlobalControl>();
		global.skipIntroButton = Button("CS_skipIntro").coreUIWidget;
		global.previousStateButton = Button("CS_previousState");
		global.nextStateButton = Button("CS_nextState");
		global.switchViewButton = Button("CS_switchView");

		CS_StartControl start = global.startControl = Go("Start", root.transform).AddComponent<CS_StartControl>();
		Transform t = start.transform;
		start.cell = Go("Cell", t);
		start.freeVitCs = Background(t);
		start.transStart = Trans("transStart", t);
		start.mainChromosomeControl = Chromosome("MainChromosome", t);
		start.singleVitC = Go("SingleVitC", t);
		start.cellCoreInner = Go("CellCoreInner", t);

		CS_ChromosomeControl chromosome = global.chromosomeControl = Go("Chromosome", root.transform).AddComponent<CS_ChromosomeControl>();
		t = chromosome.transform;
		chromosome.freeVitCs = Background(t);
		chromosome.transToVitC = Trans("transToVitC", t);
		chromosome.transToChromosome = Trans("transToChromosome", t);
		chromosome.showChromosome = Trans("showChromosome", t);
		chromosome.showVitC = Trans("showVitC", t);
		chromosome.mainChromosomeControl = start.mainChromosomeControl;
		chromosome.otherChromosomeControls = Enumerable.Range(0, 10).Select(i => Chromosome("Chromosome" + i, t)).ToArray();
		chromosome.startControl = start;
		chromosome.cellCoreInside = Go("CellCoreInside", t);
		chromosome.marker = Go("Marker", t);
		chromosome.eventButtons = Buttons("CS_ch_chomosome", "CS_ch_vitC");

		CS_DNAControl dna = global.dNAControl = Go("DNA", root.transform).AddComponent<CS_DNAControl>();
		t = dna.transform;
		dna.chromosomeControl = chromosome;
		dna.dnaPartLeft1 = dna.dnaPartLeft2 = Resources.Load<GameObject>("collagen/DNAPartLeft");
		dna.dnaPartRight1 = dna.dnaPartRight2 = Resources.Load<GameObject>("collagen/DNAPartRight");
		dna.partCount = 20;
		dna.freeBase = Go("FreeBases", t);
		dna.freeBase1 = dna.freeBase2 = Resources.Load<GameObject>("collagen/FreeBase");
		dna.freeBasesCount = 10;
		dna.freeBaseContainer = dna.freeBase.transform;
		dna.dnaBaseContainer = Go("DNABases", t).transform;
		dna.polymerasis = Go("Polymerase", t);
		dna.polymerasisAttractor = dna.polymerasis.transform;
		dna.polymerasisStart = Go("PolymeraseStart", t).transform;
		dna.polymerasisEnd = Go("PolymeraseEnd", t).transform;
		dna.spline = Line("DNASpline", t, Vector3.zero, new Vector3(0, 0, 10), 4, true);
		dna.betweenSpline1 = Line("BetweenSpline1", t, Vector3.right, new Vector3(1, 0, 10));
		dna.betweenSpline2 = Line("BetweenSpline2", t, Vector3.right * 2, new Vector3(2, 0, 10));
		dna.endSpline = Line("EndSpline", t, Vector3.right * 3, new Vector3(3, 0, 10));
		dna.flyOutSpline = Line("RNAFlyOutSpline", t, Vector3.zero, new Vector3(0, 50, 0));
		dna.vitamineC = Go("VitC", t);
		dna.cellCoreInside = Go("CellCoreInside", t);
		dna.rnaPrefab = Resources.Load<RNAControl>("collagen/RNA");
		dna.transZoomToVitC = Trans("transZoomToVitC", t);
		dna.transTopView = Trans("transTopView", t);
		dna.transOverlook = Trans("transOverlook", t);
		dna.transQuickOverlook = Trans("transQuickOverlook", t);
		dna.transPolymeraseCloseUp = Trans("transPolymeraseCloseUp", t);
		dna.transVitCCloseUp = Trans("transVitCCloseUp", t);
		dna.transFreeBaseCloseUp = Trans("transFreeBaseCloseUp", t);
		dna.eventButtons = Buttons("CS_dna_overlook", "CS_dna_vitC", "CS_dna_polymerase", "CS_dna_freeBase");

		CS_ERControl er = global.eRControl = Go("ER", root.transform).AddComponent<CS_ERControl>();
		t = er.transform;
		er.dNAControl = dna;
		er.cell = Go("Cell", t);
		er.aminoAcid = Go("AminoAcid", t);
		er.eRBackground = Go("Background", t);
		er.freeObjectPrefabs = new[] { Resources.Load<GameObject>("collagen/FreeObject") };
		er.freeObjectCount = 10;
		er.drillSplines = Go("DrillSplines", t);
		er.factory1 = Factory(1, er);
		er.factory2 = Factory(2, er);
		er.factory3 = Factory(3, er);
		er.transBindToRNA = Trans("transBindToRNA", t);
		er.transTranslationFar = Trans("transTranslationFar", t);
		er.transTranslation = Trans("transTranslation", t);
		er.transTranslationQuick = Trans("transTranslationQuick", t);
		er.transVitCCloseUp = Trans("transVitCCloseUp", t);
		er.transOHBridgeCloseUp = Trans("transOHBridgeCloseUp", t);
		er.transRibosomeCloseUp = Trans("transRibosomeCloseUp", t);
		er.transGetHO = Trans("transGetHO", t);
		er.transVerdrillung = Trans("transVerdrillung", t);
		er.collagenMarker = Go("CollagenMarker", t).AddComponent<CoreMarker>();
		er.eventButtons = Buttons("CS_er_translation", "CS_er_ribosome", "CS_er_getHO", "CS_er_vitC", "CS_er_ohBridge", "CS_er_verdrillung");

		CS_CollagenCombineControl combine = global.combineControl = Go("Combine", root.transform).AddComponent<CS_CollagenCombineControl>();
		t = combine.transform;
		combine.erControl = er;
		combine.flyOutSpline = Line("FlyOutSpline", t, new Vector3(0, -30, -240), new Vector3(0, 0, -100));
		combine.collagenFloatControl = Shape("Inner", t).AddComponent<CollagenInnerControl>();
		combine.collagenFloatControl.flyOutSpline = combine.flyOutSpline;
		combine.outerCollagenControl = Shape("Outer", t).AddComponent<CollagenOuterControl>();
		combine.outerCollagenControl.vitCs = new[] { Go("VitC1", combine.outerCollagenControl.transform), Go("VitC2", combine.outerCollagenControl.transform) };
		combine.collagenFibrilleControl = Shape("Fibril", t).AddComponent<CollagenFibrilleControl>();
		combine.collagenFibrilleOneMatControl = Shape("FibrilOneMat", t).AddComponent<CollagenFibrilleControl>();
		GameObject fiberObject = Shape("Fiber", t);
		Mesh rod = new Mesh();
		rod.vertices = new[] { new Vector3(1, 0, 0), new Vector3(1, 0, 10) };
		fiberObject.AddComponent<MeshFilter>().sharedMesh = rod;
		CollagenFiberControl fiber = combine.collagenFiberControl = fiberObject.AddComponent<CollagenFiberControl>();
		fiber.bender = fiberObject.AddComponent<SplineBender>();
		combine.fiberSpline = Go("FiberSplines", t);
		fiber.fiberSpline = Line("FiberSpline", combine.fiberSpline.transform, Vector3.zero, new Vector3(0, 0, 30));
		fiber.moveSpline = Line("FiberMoveSpline", t, Vector3.zero, new Vector3(100, 0, 0));
		combine.fiberMoveSpline = fiber.moveSpline.gameObject;
		combine.flowFibers = new CollagenFiberControl[0];
		combine.cell = Go("Cell", t);
		combine.buildPosition = Go("BuildPosition", t).transform;
		combine.buildFiberPosition = Go("BuildFiberPosition", t).transform;
		combine.vitC = Go("VitC", t);
		combine.transBindToCollagene = Trans("transBindToCollagene", t);
		combine.transStartIntro = Trans("transStartIntro", t);
		combine.transStart = Trans("transStart", t);
		combine.transStartQuick = Trans("transStartQuick", t);
		combine.transProductionState1 = Trans("transProductionState1", t);
		combine.transVitCCloseUp = Trans("transVitCCloseUp", t);
		combine.transProductionState2 = Trans("transProductionState2", t);
		combine.transFollowFibrille = Trans("transFollowFibrille", t);
		combine.transProductionState3 = Trans("transProductionState3", t);
		combine.transOverview = Trans("transOverview", t);
		combine.transFollowProduction = Trans("transFollowProduction", t);
		combine.eventButtons = Buttons("CS_combine_overview", "CS_combine_start", "CS_combine_stage1", "CS_combine_vitCCloseUp", "CS_combine_followProduction");

		root.SetActive(true);
		return root;
	}

	static GameObject Go(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		return go;
	}

	/// <summary>An object drawn with two blank materials (a chromosome's second one takes its tint).</summary>
	static GameObject Shape(string name, Transform parent)
	{
		GameObject go = Go(name, parent);
		go.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material((Shader)null), new Material((Shader)null) };
		return go;
	}

	/// <summary>A straight spline of evenly spaced nodes; moving nodes carry DNATestSplineNodeMove.</summary>
	static Spline Line(string name, Transform parent, Vector3 from, Vector3 to, int nodes = 4, bool moving = false)
	{
		Spline spline = Go(name, parent).AddComponent<Spline>();
		for (int i = 0; i < nodes; i++)
		{
			GameObject node = Go("Node" + i, spline.transform);
			node.transform.localPosition = Vector3.Lerp(from, to, i / (nodes - 1f));
			if (moving) node.AddComponent<DNATestSplineNodeMove>();
		}
		return spline;
	}

	static CoreCameraTransitionInstance Trans(string name, Transform parent)
	{
		CoreCameraTransitionInstance transition = Go(name, parent).AddComponent<CoreCameraTransitionInstance>();
		transition.coreCameraTransition.goalValues = new CoreCameraValues { zoom = zoom++ };
		return transition;
	}

	static CS_SingleChromosome Chromosome(string name, Transform parent)
	{
		CS_SingleChromosome c = Shape(name, parent).AddComponent<CS_SingleChromosome>();
		c.chromosomeRenderer = c.GetComponent<Renderer>();
		c.vitamineC = Go("VitC", c.transform);
		c.vitamineCHalo = Shape("Halo", c.transform).transform;
		c.vitamineCSFlypline = Line("FlySpline", c.transform, Vector3.zero, new Vector3(0, 0, 40));
		c.dnaBallControl = Go("DNABall", c.transform).AddComponent<DNABallControl>();
		c.dnaBallControl.ball = Go("Ball", c.dnaBallControl.transform).transform;
		return c;
	}

	static VitaminCBackgroundControl Background(Transform parent)
	{
		VitaminCBackgroundControl background = Go("FreeVitCs", parent).AddComponent<VitaminCBackgroundControl>();
		background.freeVitCPrefab = Resources.Load<CS_FreeVitC>("collagen/FreeVitC");
		background.count = 20;
		return background;
	}

	/// <summary>A ribosome of the reticulum with its drill spline, which sways with the supply of vitamin C.</summary>
	static TranslationFactoryControl Factory(int index, CS_ERControl er)
	{
		TranslationFactoryControl factory = Go("Factory" + index, er.transform).AddComponent<TranslationFactoryControl>();
		factory.strandPrefab = Resources.Load<ACollControl>("collagen/AlphaChain");
		factory.ribosome = Go("Ribosome", factory.transform).transform;
		factory.drillSpline = Line("DrillSpline" + index, er.drillSplines.transform, new Vector3(index, 0, 0), new Vector3(index, 0, 100), 6, true);
		factory.markerBuildPosition = Go("MarkerBuildPosition", factory.transform).transform;
		return factory;
	}

	static GameObject UIObject(string name, Transform parent)
	{
		GameObject go = Go(name, parent);
		go.AddComponent<RectTransform>();
		return go;
	}

	/// <summary>A button that raises its event on the scene's controllers when clicked.</summary>
	static CoreUIEventButton Button(string eventName)
	{
		GameObject go = UIObject(eventName, canvas);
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

	static T Slider<T>(string name, float maxValue) where T : CoreUISlider
	{
		T slider = UIObject(name, canvas).AddComponent<T>();
		slider.slider = UIObject("Slider", slider.transform).AddComponent<Slider>();
		((RectTransform)slider.slider.transform).sizeDelta = new Vector2(200, 20);
		slider.sliderArea = UIObject("Area", slider.slider.transform).GetComponent<RectTransform>();
		slider.sliderHandle = UIObject("Handle", slider.sliderArea).GetComponent<RectTransform>();
		slider.titleButton = UIObject("Title", slider.transform).AddComponent<CoreUIButton>();
		slider.maxValue = maxValue;
		return slider;
	}
}
