// The collagen scene that the start scene holds: CS_GlobalControl with its five stages (start,
// chromosome, DNA, reticulum, combine), their chromosomes, splines, molecules and camera transitions,
// and under a canvas the scene's controls: the micronutrient and speed sliders, the skip-intro,
// previous, next and switch-view buttons and each stage's view buttons, named after their events.
// Every field of the stages points at an object made here, as the scene sets it; what they copy
// comes from the prefabs in Resources "collagen/". The art is blank: empty objects, renderers with
// blank materials, and each camera transition's goal told apart by its zoom alone.
using System.Linq;
using UnityEngine;
using static SceneObjects;

public static class CollagenObjects
{
	/// <summary>Makes the scene under an inactive root, so each script wakes once its fields are set.</summary>
	public static void Make()
	{
		// Scripts added while an object is active wake straight away, so the root starts inactive
		// and every stage's fields are filled in before any of their scripts run.
		GameObject root = new GameObject("Collagen");
		root.SetActive(false);
		// The canvas and its widgets sit under the same inactive root, so the sliders and buttons
		// wake together with the stages when the root turns on.
		GameObject canvas = Child("CollagenUI", root);
		canvas.AddComponent<RectTransform>();
		canvas.AddComponent<Canvas>();

		MicronutrientSlider micronutrients = Slider<MicronutrientSlider>(Child("MicronutrientSlider", canvas));
		// The scene starts with the full supply.
		micronutrients.slider.value = 1f;
		Slider<CoreUISpeedSlider>(Child("SpeedSlider", canvas)).maxValue = 10f;

		// Each control below is assigned in a chain: the local variable and the matching field of
		// global end up holding the same component.
		CS_GlobalControl global = Child("CS_GlobalControl", root).AddComponent<CS_GlobalControl>();
		// The skip-intro field takes the button's CoreUIWidget, not the event button itself.
		// EventButton sets that widget, so it is never left empty here.
		global.skipIntroButton = EventButton("CS_skipIntro", canvas).coreUIWidget;
		global.previousStateButton = EventButton("CS_previousState", canvas);
		global.nextStateButton = EventButton("CS_nextState", canvas);
		global.switchViewButton = EventButton("CS_switchView", canvas);

		CS_StartControl start = global.startControl = Child("Start", root).AddComponent<CS_StartControl>();
		// t is reused for each stage. The stage's children, backgrounds and camera transitions go
		// under that stage's own object.
		GameObject t = start.gameObject;
		start.cell = Child("Cell", t);
		start.freeVitCs = Background(t);
		start.transStart = Trans("transStart", t);
		start.mainChromosomeControl = Chromosome("MainChromosome", t);
		start.singleVitC = Child("SingleVitC", t);
		start.cellCoreInner = Child("CellCoreInner", t);

		CS_ChromosomeControl chromosome = global.chromosomeControl = Child("Chromosome", root).AddComponent<CS_ChromosomeControl>();
		t = chromosome.gameObject;
		chromosome.freeVitCs = Background(t);
		chromosome.transToVitC = Trans("transToVitC", t);
		chromosome.transToChromosome = Trans("transToChromosome", t);
		chromosome.showChromosome = Trans("showChromosome", t);
		chromosome.showVitC = Trans("showVitC", t);
		// The chromosome stage gets the start stage's main chromosome itself, not a second one.
		// Changes made to it by either stage show in both.
		chromosome.mainChromosomeControl = start.mainChromosomeControl;
		// ToArray runs the lazy Select at once, making Chromosome0 to Chromosome9 in that order,
		// each with its own vitamin C, halo, fly spline and DNA ball.
		chromosome.otherChromosomeControls = Enumerable.Range(0, 10).Select(i => Chromosome("Chromosome" + i, t)).ToArray();
		chromosome.startControl = start;
		chromosome.cellCoreInside = Child("CellCoreInside", t);
		chromosome.marker = Child("Marker", t);
		chromosome.eventButtons = EventButtons(canvas, "CS_ch_chomosome", "CS_ch_vitC");

		CS_DNAControl dna = global.dNAControl = Child("DNA", root).AddComponent<CS_DNAControl>();
		t = dna.gameObject;
		dna.chromosomeControl = chromosome;
		// Both left fields point to one loaded prefab, and so do both right fields; any copies are
		// made from the same asset.
		dna.dnaPartLeft1 = dna.dnaPartLeft2 = Resources.Load<GameObject>("collagen/DNAPartLeft");
		dna.dnaPartRight1 = dna.dnaPartRight2 = Resources.Load<GameObject>("collagen/DNAPartRight");
		dna.partCount = 20;
		dna.freeBase = Child("FreeBases", t);
		dna.freeBase1 = dna.freeBase2 = Resources.Load<GameObject>("collagen/FreeBase");
		dna.freeBasesCount = 10;
		// The free-base container is the transform of the FreeBases object made just above, so it
		// must come after that line.
		dna.freeBaseContainer = dna.freeBase.transform;
		dna.dnaBaseContainer = Child("DNABases", t).transform;
		dna.polymerasis = Child("Polymerase", t);
		dna.polymerasisAttractor = dna.polymerasis.transform;
		dna.polymerasisStart = Child("PolymeraseStart", t).transform;
		dna.polymerasisEnd = Child("PolymeraseEnd", t).transform;
		// Only this DNA spline gets moving nodes. Its four nodes sit at z 0, 3.33, 6.67 and 10.
		dna.spline = Line("DNASpline", t, Vector3.zero, new Vector3(0, 0, 10), 4, true);
		dna.betweenSpline1 = Line("BetweenSpline1", t, Vector3.right, new Vector3(1, 0, 10));
		dna.betweenSpline2 = Line("BetweenSpline2", t, Vector3.right * 2, new Vector3(2, 0, 10));
		dna.endSpline = Line("EndSpline", t, Vector3.right * 3, new Vector3(3, 0, 10));
		dna.flyOutSpline = Line("RNAFlyOutSpline", t, Vector3.zero, new Vector3(0, 50, 0));
		dna.vitamineC = Child("VitC", t);
		dna.cellCoreInside = Child("CellCoreInside", t);
		dna.rnaPrefab = Resources.Load<RNAControl>("collagen/RNA");
		// Every Trans call counts the transitions made before it, so the order of these lines
		// decides the zooms. Start's transStart is first, at 10, and the chromosome stage's four
		// follow at 11 to 14. Moving a line shifts the zoom of it and of every later one.
		dna.transZoomToVitC = Trans("transZoomToVitC", t);
		dna.transTopView = Trans("transTopView", t);
		dna.transOverlook = Trans("transOverlook", t);
		dna.transQuickOverlook = Trans("transQuickOverlook", t);
		dna.transPolymeraseCloseUp = Trans("transPolymeraseCloseUp", t);
		dna.transVitCCloseUp = Trans("transVitCCloseUp", t);
		dna.transFreeBaseCloseUp = Trans("transFreeBaseCloseUp", t);
		dna.eventButtons = EventButtons(canvas, "CS_dna_overlook", "CS_dna_vitC", "CS_dna_polymerase", "CS_dna_freeBase");

		CS_ERControl er = global.eRControl = Child("ER", root).AddComponent<CS_ERControl>();
		t = er.gameObject;
		er.dNAControl = dna;
		er.cell = Child("Cell", t);
		er.aminoAcid = Child("AminoAcid", t);
		er.eRBackground = Child("Background", t);
		er.freeObjectPrefabs = new[] { Resources.Load<GameObject>("collagen/FreeObject") };
		er.freeObjectCount = 10;
		er.drillSplines = Child("DrillSplines", t);
		// Each factory's drill spline sits under the shared DrillSplines object, not under its
		// factory, at x equal to the index. Factory 2 gets six moving nodes at z 0, 20 and so on
		// up to 100.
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
		er.collagenMarker = Child("CollagenMarker", t).AddComponent<CoreMarker>();
		er.eventButtons = EventButtons(canvas, "CS_er_translation", "CS_er_ribosome", "CS_er_getHO", "CS_er_vitC", "CS_er_ohBridge", "CS_er_verdrillung");

		CS_CollagenCombineControl combine = global.combineControl = Child("Combine", root).AddComponent<CS_CollagenCombineControl>();
		t = combine.gameObject;
		combine.erControl = er;
		// The inner collagen control is given this same spline object, so both follow one path
		// from z -240 up to z -100.
		combine.flyOutSpline = Line("FlyOutSpline", t, new Vector3(0, -30, -240), new Vector3(0, 0, -100));
		combine.collagenFloatControl = Shape("Inner", t).AddComponent<CollagenInnerControl>();
		combine.collagenFloatControl.flyOutSpline = combine.flyOutSpline;
		combine.outerCollagenControl = Shape("Outer", t).AddComponent<CollagenOuterControl>();
		combine.outerCollagenControl.vitCs = new[] { Child("VitC1", combine.outerCollagenControl.gameObject), Child("VitC2", combine.outerCollagenControl.gameObject) };
		combine.collagenFibrilleControl = Shape("Fibril", t).AddComponent<CollagenFibrilleControl>();
		combine.collagenFibrilleOneMatControl = Shape("FibrilOneMat", t).AddComponent<CollagenFibrilleControl>();
		GameObject fiberObject = Shape("Fiber", t);
		// The rod mesh has two vertices, one unit off the axis and 10 apart along z, and no
		// triangles.
		Mesh rod = new Mesh();
		rod.vertices = new[] { new Vector3(1, 0, 0), new Vector3(1, 0, 10) };
		fiberObject.AddComponent<MeshFilter>().sharedMesh = rod;
		CollagenFiberControl fiber = combine.collagenFiberControl = fiberObject.AddComponent<CollagenFiberControl>();
		// The bender goes on the same object as the mesh filter and renderer that Shape and the
		// lines above added.
		fiber.bender = fiberObject.AddComponent<SplineBender>();
		combine.fiberSpline = Child("FiberSplines", t);
		// The fiber's own spline lives under combine's FiberSplines object. The move spline's
		// GameObject is handed to combine below, so both scripts refer to one object.
		fiber.fiberSpline = Line("FiberSpline", combine.fiberSpline, Vector3.zero, new Vector3(0, 0, 30));
		fiber.moveSpline = Line("FiberMoveSpline", t, Vector3.zero, new Vector3(100, 0, 0));
		combine.fiberMoveSpline = fiber.moveSpline.gameObject;
		// An empty array rather than null, so code that loops over flowFibers finds nothing to do.
		combine.flowFibers = new CollagenFiberControl[0];
		combine.cell = Child("Cell", t);
		combine.buildPosition = Child("BuildPosition", t).transform;
		combine.buildFiberPosition = Child("BuildFiberPosition", t).transform;
		combine.vitC = Child("VitC", t);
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
		combine.eventButtons = EventButtons(canvas, "CS_combine_overview", "CS_combine_start", "CS_combine_stage1", "CS_combine_vitCCloseUp", "CS_combine_followProduction");

		// Turning the root on wakes every script under it at once, now that all the fields are
		// set.
		root.SetActive(true);
	}

	/// <summary>An object drawn with two blank materials (a chromosome's second one takes its tint).</summary>
	static GameObject Shape(string name, GameObject parent)
	{
		GameObject go = Child(name, parent);
		// Each Shape gets two material slots, both holding separate blank materials.
		go.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material((Shader)null), new Material((Shader)null) };
		return go;
	}

	/// <summary>A straight spline of evenly spaced nodes; moving nodes carry DNATestSplineNodeMove.</summary>
	static Spline Line(string name, GameObject parent, Vector3 from, Vector3 to, int nodes = 4, bool moving = false)
	{
		// Nodes are children of the spline in order, named Node0, Node1 and so on. Their order
		// along the line is the order they are made in.
		Spline spline = Child(name, parent).AddComponent<Spline>();
		for (int i = 0; i < nodes; i++)
		{
			GameObject node = Child("Node" + i, spline.gameObject);
			// The float in nodes - 1f keeps the step from being integer division. With four nodes,
			// t runs 0, 1/3, 2/3 and 1.
			node.transform.localPosition = Vector3.Lerp(from, to, i / (nodes - 1f));
			if (moving)
			{
				node.AddComponent<DNATestSplineNodeMove>();
			}
		}
		return spline;
	}

	/// <summary>A camera transition whose goal has a zoom of its own: 10 for the scene's first, one more for each next.</summary>
	static CoreCameraTransitionInstance Trans(string name, GameObject parent)
	{
		Transform root = parent.transform;
		// The walk climbs to the topmost ancestor, which in Make is the Collagen root. Transitions
		// in every stage are counted, not just those of parent.
		while (root.parent != null)
		{
			root = root.parent;
		}
		// The true is needed because the root is still inactive. Without it no transition would be
		// found, and every goal would get zoom 10.
		int before = root.gameObject.GetComponentsInChildren<CoreCameraTransitionInstance>(true).Length;
		CoreCameraTransitionInstance transition = Child(name, parent).AddComponent<CoreCameraTransitionInstance>();
		// Each goal gets a fresh CoreCameraValues that sets only the zoom, so no two transitions
		// share a goal object.
		transition.coreCameraTransition.goalValues = new CoreCameraValues { zoom = 10 + before };
		return transition;
	}

	static CS_SingleChromosome Chromosome(string name, GameObject parent)
	{
		CS_SingleChromosome c = Shape(name, parent).AddComponent<CS_SingleChromosome>();
		// The renderer is the MeshRenderer that Shape added, with its two blank materials.
		c.chromosomeRenderer = c.GetComponent<Renderer>();
		c.vitamineC = Child("VitC", c.gameObject);
		c.vitamineCHalo = Shape("Halo", c.gameObject).transform;
		c.vitamineCSFlypline = Line("FlySpline", c.gameObject, Vector3.zero, new Vector3(0, 0, 40));
		c.dnaBallControl = Child("DNABall", c.gameObject).AddComponent<DNABallControl>();
		c.dnaBallControl.ball = Child("Ball", c.dnaBallControl.gameObject).transform;
		return c;
	}

	static VitaminCBackgroundControl Background(GameObject parent)
	{
		VitaminCBackgroundControl background = Child("FreeVitCs", parent).AddComponent<VitaminCBackgroundControl>();
		background.freeVitCPrefab = Resources.Load<CS_FreeVitC>("collagen/FreeVitC");
		// Twenty per background instead of the component's default 100. Each stage that calls this
		// gets its own set under its own FreeVitCs object.
		background.count = 20;
		return background;
	}

	/// <summary>A ribosome of the reticulum with its drill spline, which sways with the supply of vitamin C.</summary>
	static TranslationFactoryControl Factory(int index, CS_ERControl er)
	{
		TranslationFactoryControl factory = Child("Factory" + index, er.gameObject).AddComponent<TranslationFactoryControl>();
		factory.strandPrefab = Resources.Load<ACollControl>("collagen/AlphaChain");
		// Ribosome and MarkerBuildPosition are children of the factory.
		// TranslationFactoryControl.Init hands both to every strand it makes.
		factory.ribosome = Child("Ribosome", factory.gameObject).transform;
		factory.drillSpline = Line("DrillSpline" + index, er.drillSplines, new Vector3(index, 0, 0), new Vector3(index, 0, 100), 6, true);
		factory.markerBuildPosition = Child("MarkerBuildPosition", factory.gameObject).transform;
		return factory;
	}

	/// <summary>A button that raises its event on the scene's controllers when clicked.</summary>
	static CoreUIEventButton EventButton(string eventName, GameObject canvas)
	{
		// The button's object is named after its event, so the same string names the object in the
		// hierarchy and the event it raises.
		GameObject go = Button(eventName, canvas).gameObject;
		CoreUIEventButton button = go.AddComponent<CoreUIEventButton>();
		// The widget is added to the button's own object and linked here, where the skip-intro
		// field can reach it.
		button.coreUIWidget = go.AddComponent<CoreUIWidget>();
		button.eventName = eventName;
		return button;
	}

	static CoreUIEventButton[] EventButtons(GameObject canvas, params string[] eventNames)
	{
		// The buttons come back in the order the names are given, so a stage's eventButtons array
		// follows that argument order.
		return eventNames.Select(eventName => EventButton(eventName, canvas)).ToArray();
	}
}
