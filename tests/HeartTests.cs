using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HeartTests : StandIn
{
	static T Field<T>(object o, string name)
	{
		for (Type t = o.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (f != null) return (T)f.GetValue(o);
		}
		throw new MissingFieldException(name);
	}

	// An inactive object, so that Awake runs once the test has set the fields and activates it.
	static GameObject Off(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		if (parent != null) go.transform.SetParent(parent);
		return go;
	}

	static GameObject New(string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	static Camera MainCamera()
	{
		GameObject go = New("Main Camera", typeof(Camera));
		go.tag = "MainCamera";
		return go.GetComponent<Camera>();
	}

	static ParticleBillboards Billboards(string materialName)
	{
		GameObject go = Off("Billboards");
		ParticleBillboards billboards = go.AddComponent<ParticleBillboards>();
		billboards.billboardMaterial = new Material((Shader)null) { name = materialName };
		go.SetActive(true);
		return billboards;
	}

	static Mesh DrawnMesh()
	{
		return GameObject.Find("Billboard Mesh").GetComponent<MeshFilter>().sharedMesh;
	}

	static Vector3 QuadCentre(Mesh mesh, int quad)
	{
		Vector3[] v = mesh.vertices;
		return (v[quad * 4] + v[quad * 4 + 1] + v[quad * 4 + 2] + v[quad * 4 + 3]) / 4f;
	}

	static Spline Line(params Vector3[] points)
	{
		Spline spline = new GameObject("Spline").AddComponent<Spline>();
		foreach (Vector3 p in points)
		{
			new GameObject("Node").transform.SetParent(spline.transform);
			spline.transform.GetChild(spline.transform.childCount - 1).position = p;
		}
		return spline;
	}

	static GameObject MeshObject(string name, Vector3[] vertices, int[] triangles)
	{
		GameObject go = New(name, typeof(MeshFilter), typeof(MeshRenderer));
		go.GetComponent<MeshFilter>().sharedMesh = new Mesh { vertices = vertices, triangles = triangles };
		return go;
	}

	// -- Rules: the phases of a heart cycle and their curves ---------------------------------

	[Fact]
	public void PhasesFollowEachOtherOverOneCycleWithOneActiveAtATime()
	{
		HeartPhase[] main = HeartPhases.GetMainPhases();
		// As many as the chart labels, I to IVc.
		Assert.Equal(7, main.Length);
		Assert.Equal(0f, main[0].startPercent);
		Assert.Equal(1f, main[6].endPercent);
		for (int i = 1; i < main.Length; i++)
		{
			Assert.Equal(main[i - 1].endPercent, main[i].startPercent);
		}
		for (float p = 0f; p < 1f; p += 0.005f)
		{
			Assert.Single(main, phase => phase.IsActive(p));
		}
		Assert.True(main[2].IsActive(main[2].startPercent));
		Assert.False(main[2].IsActive(main[2].endPercent));

		// The heart sounds: the first as the cycle starts, the second as relaxation (III) starts.
		HeartPhase[] sounds = HeartPhases.GetSoundPhases();
		Assert.Equal(2, sounds.Length);
		Assert.True(sounds[0].IsActive(0f));
		Assert.True(sounds[1].IsActive(main[3].startPercent));
		Assert.False(sounds[1].IsActive(main[3].startPercent - 0.01f));

		// Pressure phases share the main phases' bounds and carry their curves.
		HeartPhase[] ventricle = HeartPhases.GetMainPressurePhases();
		HeartPhase[] aorta = HeartPhases.GetAortaPressurePhases();
		Assert.Equal(main.Select(p => p.startPercent), ventricle.Select(p => p.startPercent));
		Assert.Equal(main.Select(p => p.startPercent), aorta.Select(p => p.startPercent));
		Assert.Null(main[0].curveFunction);

		// A heart sounds each tone once, as its phase begins.
		HeartAnimatorBase.globalPlaySounds = true;
		HeartAnimatorBase.globalAnimPercent = 0.9f;
		HeartAnimatorBase heart = new GameObject("Heart").AddComponent<HeartAnimatorBase>();
		heart.heartSounds = new[] { heart.gameObject.AddComponent<AudioSource>(), heart.gameObject.AddComponent<AudioSource>() };
		StandInPlayer.Frame();
		HeartAnimatorBase.globalAnimPercent = 1.05f;
		StandInPlayer.Frame();
		Assert.Equal(new[] { true, false }, heart.heartSounds.Select(a => a.isPlaying));
		HeartAnimatorBase.globalAnimPercent = 1.32f;
		StandInPlayer.Frame();
		Assert.True(heart.heartSounds[1].isPlaying);
	}

	[Fact]
	public void PressureCurvesRiseInSystoleAndCloseTheCycle()
	{
		Func<float, float> ventricle = HeartPhases.GetMainPressurePhases()[0].curveFunction;
		Func<float, float> aorta = HeartPhases.GetAortaPressureCurve;
		for (float p = 0f; p <= 1f; p += 0.01f)
		{
			Assert.InRange(ventricle(p), 0f, 1f);
			Assert.InRange(aorta(p), 0f, 1f);
		}
		// The end of one cycle is the start of the next; percents past 1 wrap.
		Assert.Equal(ventricle(0f), ventricle(0.99999f), 3);
		Assert.Equal(aorta(0f), aorta(0.99999f), 3);
		Assert.Equal(aorta(0.2f), aorta(1.2f), 4);
		// The ventricle climbs to the aorta's pressure during contraction (I) and leads during the
		// ejection; in the filling the aorta stays far above it.
		Assert.True(ventricle(0.01f) < ventricle(0.05f));
		Assert.True(ventricle(0.12f) >= aorta(0.12f));
		Assert.True(aorta(0.5f) > 5 * ventricle(0.5f));
		// The incisura: the aorta's dip where its valve closes.
		Assert.True(aorta(0.315f) < aorta(0.3f) && aorta(0.315f) < aorta(0.33f));
	}

	[Fact]
	public void PhaseTexturesTakeTheirShareOfTheChartAndFillBelowTheCurve()
	{
		HeartPhase ejection = HeartPhases.GetMainPressurePhases()[1];
		Texture2D texture = ejection.CreateTexture(200, 100);
		Assert.Equal(Mathf.RoundToInt((ejection.endPercent - ejection.startPercent) * 200), texture.width);
		Assert.Equal(100, texture.height);
		int x = texture.width / 2;
		float curve = ejection.curveFunction(Mathf.Lerp(ejection.startPercent, ejection.endPercent, (x + 0.5f) / texture.width)) * 100;
		Assert.Equal(Color.white, texture.GetPixels()[((int)curve - 1) * texture.width + x]);
		Assert.Equal(0f, texture.GetPixels()[((int)curve + 1) * texture.width + x].a);

		// Without a curve the whole block is filled.
		Texture2D block = HeartPhases.GetMainPhases()[0].CreateTexture(200, 10);
		Assert.All(block.GetPixels(), c => Assert.Equal(Color.white, c));
	}

	// -- Job: the phase charts ---------------------------------------------------------------

	[Fact]
	public void PhaseChartsMarkTheActivePhaseAndFollowTheCurves()
	{
		List<CoreLanguageArticle> articles = CoreLanguageArticle.CreateContainer().articles;
		try
		{
			CoreLanguageArticle names = new CoreLanguageArticle { id = "heart_phase_names" };
			foreach (string n in new[] { "Anspannung", "Austreibung schnell", "Austreibung langsam", "Entspannung", "Füllung schnell", "Füllung langsam", "Vorhofsystole" })
			{
				names.paragraphs.Add(new CoreLanguageParagraph { linkedText = new CoreLanguageText(n) });
			}
			CoreLanguageArticle.SetArticles(new[] { names });

			HeartAnimatorBase.globalAnimPercent = 1.2f;
			HeartUIPhases.shiftPercent = 0f;

			GameObject canvas = New("Canvas", typeof(RectTransform));
			((RectTransform)canvas.transform).sizeDelta = new Vector2(400, 100);

			Func<string, Func<GameObject, HeartUIPhases>, HeartUIPhases> chart = (name, add) =>
			{
				GameObject go = Off(name, canvas.transform);
				RectTransform area = go.AddComponent<RectTransform>();
				area.anchorMin = Vector2.zero;
				area.anchorMax = Vector2.one;
				area.sizeDelta = Vector2.zero;
				GameObject image = New("Image", typeof(RectTransform), typeof(Image));
				image.transform.SetParent(go.transform);
				GameObject label = New("Label", typeof(RectTransform), typeof(Text), typeof(CoreUITextSetter));
				label.transform.SetParent(image.transform);
				HeartUIPhases c = add(go);
				c.imagePrefab = image;
				c.knob = New("Knob", typeof(RectTransform)).GetComponent<RectTransform>();
				go.SetActive(true);
				return c;
			};
			HeartUIPhaseNumbers numbers = (HeartUIPhaseNumbers)chart("Numbers", go => go.AddComponent<HeartUIPhaseNumbers>());
			HeartUIPhaseName name = (HeartUIPhaseName)chart("Name", go => go.AddComponent<HeartUIPhaseName>());
			name.textSetter = New("Name text", typeof(Text), typeof(CoreUITextSetter)).GetComponent<CoreUITextSetter>();
			HeartUIPressurePhases pressure = (HeartUIPressurePhases)chart("Pressure", go => go.AddComponent<HeartUIPressurePhases>());
			pressure.textAorta = New("Aorta", typeof(RectTransform)).GetComponent<RectTransform>();
			pressure.textInzisur = New("Inzisur", typeof(RectTransform)).GetComponent<RectTransform>();
			pressure.textHerzkammer = New("Herzkammer", typeof(RectTransform)).GetComponent<RectTransform>();
			pressure.aortaKnob = New("Aorta knob", typeof(RectTransform)).GetComponent<RectTransform>();
			HeartUISoundPhases sounds = (HeartUISoundPhases)chart("Sounds", go => go.AddComponent<HeartUISoundPhases>());
			HeartUIPhaseLines lines = (HeartUIPhaseLines)chart("Lines", go => go.AddComponent<HeartUIPhaseLines>());
			lines.imagePrefab.GetComponent<Image>().sprite = Sprite.Create(new Texture2D(4, 100), new Rect(0, 0, 4, 100), Vector2.zero);
			StandInPlayer.Frames(3);

			// 0.2 of the cycle is the reduced ejection, IIb.
			HeartPhase[] phases = HeartPhases.GetMainPhases();
			Image[] images = Field<Image[]>(numbers, "images");
			Assert.Equal(8, images.Length);
			for (int i = 0; i < phases.Length; i++)
			{
				Assert.Equal(phases[i].startPercent * 400, images[i].rectTransform.anchoredPosition.x, 3);
				Assert.Equal(Mathf.RoundToInt((phases[i].endPercent - phases[i].startPercent) * 400), images[i].sprite.texture.width);
				Assert.Equal(i == 2 ? new Color(0.5f, 0.5f, 0.5f, 0.5f) : new Color(0.3f, 0.3f, 0.3f, 0.3f), images[i].color);
			}
			Assert.Equal("IIb", images[2].GetComponentInChildren<CoreUITextSetter>().text);
			Assert.Equal("Austreibung langsam", name.textSetter.text);
			// The knobs sit at the cycle's percent, as high as the pressures then.
			Assert.Equal(0.2f * 400, pressure.knob.anchoredPosition.x, 2);
			Assert.Equal(HeartPhases.GetMainPressurePhases()[0].curveFunction(0.2f) * 100, pressure.knob.anchoredPosition.y, 2);
			Assert.Equal(HeartPhases.GetAortaPressureCurve(0.2f) * 100, pressure.aortaKnob.anchoredPosition.y, 2);
			// Neither heart sound sounds then; the lines keep their own sprites and a flat knob.
			Assert.Equal(3, Field<Image[]>(sounds, "images").Length);
			Assert.All(Field<Image[]>(sounds, "images"), i => Assert.Equal(Color.white, i.color));
			Assert.Equal(0.3f * 400, Field<Image[]>(lines, "images")[3].rectTransform.anchoredPosition.x, 2);
			Assert.Equal(4f, Field<Image[]>(lines, "images")[3].rectTransform.sizeDelta.x);
			Assert.Equal(100f, lines.knob.anchoredPosition.y);

			// Scrolled by half the width, the last phase wraps round: its copy stands one width left.
			HeartUIPhases.shiftPercent = 0.5f;
			HeartAnimatorBase.globalAnimPercent = 0.9f;
			StandInPlayer.Frames(2);
			Assert.Equal(((0.85f + 0.5f) % 1f) * 400, images[6].rectTransform.anchoredPosition.x, 2);
			Assert.Equal(((0.4f + 0.5f) % 1f - 1f) * 400, images[7].rectTransform.anchoredPosition.x, 2);
			Assert.Equal("IVa", images[7].GetComponentInChildren<Text>().text);
			Assert.Equal("Vorhofsystole", name.textSetter.text);
		}
		finally
		{
			CoreLanguageArticle.SetArticles(articles);
			HeartUIPhases.shiftPercent = 0f;
		}
	}

	// -- Job: billboard particles on meshes and splines ---------------------------------------

	[Fact]
	public void ParticlesSitOnTheMeshAndFlowAlongTheSpline()
	{
		MainCamera();
		ParticleBillboards billboards = Billboards("Micronutrient");
		GameObject cell = MeshObject("Cell", new[] { new Vector3(0, 0, 5), new Vector3(1, 0, 5), new Vector3(0, 1, 5) }, new[] { 0, 1, 2 });
		cell.transform.position = new Vector3(10, 0, 0);

		GameObject go = Off("Mesh particles");
		PBMesh onMesh = go.AddComponent<PBMesh>();
		onMesh.meshGO = cell;
		onMesh.particleBillboards = billboards;
		onMesh.particleCount = 6;
		go.SetActive(true);
		go = Off("Spline particles");
		PBSpline onSpline = go.AddComponent<PBSpline>();
		onSpline.spline = Line(new Vector3(0, 0, 5), new Vector3(1, 0, 5), new Vector3(2, 0, 5));
		onSpline.particleBillboards = billboards;
		onSpline.particleCount = 4;
		go.SetActive(true);
		StandInPlayer.Frame();

		// One quad of two triangles per particle, in the order the emitters ran.
		Mesh drawn = DrawnMesh();
		Assert.Equal(10 * 6, drawn.triangles.Length);
		Vector3[] corners = cell.GetComponent<MeshFilter>().sharedMesh.vertices.Select(v => cell.transform.TransformPoint(v)).ToArray();
		for (int i = 0; i < 6; i++)
		{
			Assert.Contains(corners, c => Vector3.Distance(c, QuadCentre(drawn, i)) <= 0.11f);
		}
		List<PBBaseParticle> flowing = Field<List<PBBaseParticle>>(onSpline, "particles");
		for (int i = 0; i < 4; i++)
		{
			Vector3 expected = onSpline.spline.GetPositionOnSpline(flowing[i].percent);
			Assert.True(Vector3.Distance(expected, QuadCentre(drawn, 6 + i)) < 1e-4f);
			Assert.InRange(expected.x, 0f, 2f);
		}

		// The particles follow the mesh when it moves.
		cell.transform.position += new Vector3(0, 3, 0);
		StandInPlayer.Frame();
		for (int i = 0; i < 6; i++)
		{
			Assert.Contains(corners, c => Vector3.Distance(c + new Vector3(0, 3, 0), QuadCentre(DrawnMesh(), i)) <= 0.11f);
		}
	}

	// -- Rules: particle and billboard lifetimes ------------------------------------------------

	[Fact]
	public void ParticlesAgeOverTheirLifeAndAreBornAgain()
	{
		MainCamera();
		GameObject go = Off("Particles");
		PBSpline emitter = go.AddComponent<PBSpline>();
		emitter.spline = Line(Vector3.zero, Vector3.right);
		emitter.particleBillboards = Billboards("Micronutrient");
		emitter.particleCount = 3;
		emitter.minLifeDuration = emitter.maxLifeDuration = 0.5f;
		go.SetActive(true);
		StandInPlayer.Frame();

		List<PBBaseParticle> particles = Field<List<PBBaseParticle>>(emitter, "particles");
		PBBaseParticle[] first = particles.ToArray();
		float[] percents = first.Select(p => p.percent).ToArray();
		StandInPlayer.Frames(6);
		// Six frames are a fifth of half a second; a particle at the end of its life starts anew.
		for (int i = 0; i < 3; i++)
		{
			if (percents[i] + 0.2f < 1f)
			{
				Assert.Same(first[i], particles[i]);
				Assert.Equal(percents[i] + 0.2f, particles[i].percent, 3);
			}
			else
			{
				Assert.NotSame(first[i], particles[i]);
				Assert.True(particles[i].percent < 0.2f);
			}
		}
		StandInPlayer.Frames(30);
		Assert.All(first, p => Assert.DoesNotContain(p, particles));

		emitter.particleCount = 1;
		StandInPlayer.Frame();
		Assert.Single(particles);
		Assert.Equal(6, DrawnMesh().triangles.Length);
	}

	[Fact]
	public void SparksAreDrawnUntilTheirLifeTimeEndsAndKeepItWhilePaused()
	{
		Camera camera = MainCamera();
		GameObject cell = MeshObject("Cell", new[] { new Vector3(0, 0, 5), new Vector3(1, 0, 5), new Vector3(0, 1, 5) }, new[] { 0, 1, 2 });

		GameObject go = Off("Lightning");
		HeartMuscleCellLightning lightning = go.AddComponent<HeartMuscleCellLightning>();
		lightning.FilenameBinary = "Precalc/flashes";
		lightning.mainGameObject = cell;
		lightning.billboardObject = Billboards("Spark").gameObject;
		lightning.myCamera = camera;
		lightning.numSimultanousSpawns = 3;
		lightning.lifeTime = 0.05f;
		lightning.minSpawnDelay = lightning.maxSpawnDelay = 1f;
		lightning.overrideRenderQueue = true;
		lightning.renderQueue = 3100;
		go.SetActive(true);
		StandInPlayer.Frame();
		// The sparks' billboards are drawn in the queue that the lightning asks for.
		Assert.Equal(3100, GameObject.Find("Billboard Mesh").GetComponent<Renderer>().sharedMaterial.renderQueue);

		// Three sparks, on one of the two places that ship on the first triangle, moved 0.02 toward the camera.
		Mesh drawn = DrawnMesh();
		Assert.Equal(3 * 6, drawn.triangles.Length);
		Vector3[] places = { new Vector3(0.3f, 0.5f, 4.98f), new Vector3(0.25f, 0.25f, 4.98f) };
		for (int i = 0; i < 3; i++)
		{
			Assert.Contains(places, p => Vector3.Distance(p, QuadCentre(drawn, i)) < 1e-4f);
		}
		// They live 0.05 s, three frames, and are gone in the fourth.
		StandInPlayer.Frames(2);
		Assert.Equal(3 * 6, DrawnMesh().triangles.Length);
		StandInPlayer.Frames(2);
		Assert.Empty(DrawnMesh().triangles);

		// The next ones come a second later; while paused the clock stands and they stay.
		RunUntil(() => DrawnMesh().triangles.Length == 3 * 6, 70);
		lightning.doPause = true;
		StandInPlayer.Frames(30);
		Assert.Equal(3 * 6, DrawnMesh().triangles.Length);
		lightning.doPause = false;
		StandInPlayer.Frames(4);
		Assert.Empty(DrawnMesh().triangles);
	}

	// -- Job: material and transparency effects -----------------------------------------------

	[Fact]
	public void CellFadesThroughItsTransparentMaterialsAndEffectsSetQueuesAndBounds()
	{
		Camera camera = MainCamera();
		// The heart muscle zoom's cell, as it comes out of its prefab.
		GameObject prefab = Resources.Load<GameObject>("scenePrefabs/HeartMuscleZoom").transform.Find("Prefabs/Cell").gameObject;
		HeartMuscleCellWithParticlesControl cell = UnityEngine.Object.Instantiate(prefab).GetComponent<HeartMuscleCellWithParticlesControl>();
		Renderer cellRenderer = cell.muskel_Zelle_001.GetComponent<Renderer>();
		// Awake swaps the transparent set in first.
		Assert.Equal(new[] { "zelle_trans (Instance)", "aterie_trans (Instance)" }, cellRenderer.sharedMaterials.Select(m => m.name));

		// Fully opaque: the cell's own materials come back.
		cell.lightningStrength = 0.5f;
		cell.micronutrientParticleStrength = 0.1f;
		cell.animPercent = -0.25f;
		StandInPlayer.Frame();
		Assert.Equal(new[] { "zelle (Instance)", "aterie (Instance)" }, cellRenderer.sharedMaterials.Select(m => m.name));
		Assert.Equal(500, cell.lightning.numSimultanousSpawns);
		Assert.Equal(100, cell.micronutrientParticles.particleCount);
		// The morphs play at the cycle percent, wrapped into 0..1; undamped they span 0.01 to 100.
		Assert.Equal(0.75f, cell.animPercent, 4);
		Assert.Equal(Mathf.Lerp(0.01f, 100f, 0.5f), cell.musklestrang.GetPercent(0), 2);

		cell.alpha = 0.25f;
		StandInPlayer.Frame();
		Assert.Equal("zelle_trans (Instance)", cellRenderer.sharedMaterials[0].name);
		Assert.All(cellRenderer.sharedMaterials, m => Assert.Equal(0.25f, m.GetColor("_Color").a, 4));
		// The reticulum and the muscle strand fade with it.
		Assert.All(new[] { cell.gelbes_etwas, cell.musklestrang }, part => Assert.Equal(0.25f, part.GetComponent<Renderer>().sharedMaterial.GetColor("_Color").a, 4));

		// The transparency fix puts the objects' own materials in the late queue.
		GameObject glass = New("Glass", typeof(MeshRenderer));
		glass.GetComponent<Renderer>().sharedMaterial = cell.zelle_trans;
		FixTransparency fix = Off("Fix").AddComponent<FixTransparency>();
		fix.objects = new[] { glass, null };
		fix.gameObject.SetActive(true);
		StandInPlayer.Frame();
		Assert.Equal(4000, glass.GetComponent<Renderer>().sharedMaterial.renderQueue);
		Assert.Equal(2000, cell.zelle_trans.renderQueue);

		// Never culled: the bounds stand midway along the camera's view, wherever it looks.
		GameObject vessel = MeshObject("Vessel", new[] { Vector3.zero, Vector3.one, Vector3.up }, new[] { 0, 1, 2 });
		vessel.AddComponent<NoCulling>();
		camera.transform.rotation = Quaternion.Euler(0, 90, 0);
		StandInPlayer.Frame();
		Bounds bounds = vessel.GetComponent<MeshFilter>().sharedMesh.bounds;
		Assert.True(Vector3.Distance(new Vector3((1000f - 0.3f) / 2, 0, 0), bounds.center) < 0.01f);
		Assert.Equal(500f, bounds.size.x, 3);
	}

	[Fact]
	public void FollowersSpreadAlongTheSplineAndMoveWithTheHeartCycle()
	{
		GameObject go = Off("Followers");
		MultiFollowSpline followers = go.AddComponent<MultiFollowSpline>();
		followers.spline = Line(new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(2, 0, 0), new Vector3(3, 0, 0), new Vector3(4, 0, 0));
		followers.follower = new GameObject("Blood cell");
		followers.count = 4;
		HeartAnimatorBase.globalAnimPercent = 0.5f;
		try
		{
			go.SetActive(true);
			StandInPlayer.Frame();
			Assert.Equal(4, go.transform.childCount);
			Assert.Equal(1.5f, go.transform.GetChild(1).position.x, 2);

			HeartAnimatorBase.globalAnimPercent = 1f;
			StandInPlayer.Frame();
			Assert.Equal(2f, go.transform.GetChild(1).position.x, 2);
		}
		finally
		{
			HeartAnimatorBase.globalAnimPercent = 0;
		}
	}
}

// The book's 3D scenes, each opened from its page of the intern book in the book's scene (the rest
// of BookSceneTests is in BookTests.cs) and driven by the page's button and slider cells.
public partial class BookSceneTests
{
	static T OpenScene<T>(int chapterIndex, int pageIndex) where T : CoreSceneController
	{
		StartBook();
		OpenPage(chapterIndex, pageIndex);
		RunUntil(() => Book3DSceneManager.actualBaseControl is T);
		StandInPlayer.Frame();
		return (T)Book3DSceneManager.actualBaseControl;
	}

	static void Click(string title)
	{
		Pointer.Click(ContentsOf<BookContentButton>(BookPageView.activePage.pageData).Single(b => b.title.text == title).gameObject);
	}

	static BookContentSlider SliderCell(int index)
	{
		return ContentsOf<BookContentSlider>(BookPageView.activePage.pageData)[index];
	}

	// -- Job: the cell scene --------------------------------------------------------------------

	[Fact]
	public void CellSceneShowsTheOpaqueCutOrTransparentCell()
	{
		// On a 21:9 screen; the live scene is drawn into its cell's texture, at the screen's ratio.
		Screen.SetResolution(2560, 1080, false);
		Book_CellController control = OpenScene<Book_CellController>(1, 3);
		BookContentScene3D scene = ContentsOf<BookContentScene3D>(BookPageView.activePage.pageData).Single();
		Assert.Equal(2560f / 1080, (float)scene.uiTexture.width / scene.uiTexture.height, 1);
		Assert.Same(scene, Book3DSceneManager.actualContentObject);
		Assert.Equal("BookCell", Book3DSceneManager.actualSceneName);
		Assert.Same(Book3DSceneManager.renderTexture, scene.uiTexture.mainTexture);

		// The cut cell first, with the micronutrient slider.
		GameObject[] cells = { control.cellFull, control.cellCut, control.cellTransparent };
		Assert.Equal(new[] { false, true, false }, cells.Select(c => c.activeSelf));
		Assert.False(control.micronutrientSlider.hidden);
		Click("Transparent");
		Assert.Equal(new[] { false, false, true }, cells.Select(c => c.activeSelf));
		Click("Opaque");
		Assert.Equal(new[] { true, false, false }, cells.Select(c => c.activeSelf));
		CoreSceneController.TriggerGlobalEvent("CL_unknown");
		Assert.Equal(Book_CellController.CellState.CELL_OPAQUE, control.cellState);

		// Leaving the page lets the scene go, which puts back the marker display that it found.
		CoreMarker.displayType = CoreMarkerDisplayType.ALL;
		Press(KeyCode.LeftArrow);
		StandInPlayer.Frames(3);
		Assert.Null(Book3DSceneManager.actualContentObject);
		Assert.Null(Book3DSceneManager.actualLoadedPrefab);
		Assert.Equal(CoreMarkerDisplayType.NONE, CoreMarker.displayType);
	}

	// -- Job: the muscle tissue with its sparks ----------------------------------------------------

	[Fact]
	public void MuscleTissueBeatsWithSparksAndPausesBoth()
	{
		Book_MuskelgewebeController control = OpenScene<Book_MuskelgewebeController>(1, 4);
		Blitzer blitzer = control.blitzEmitter.GetComponent<Blitzer>();
		StandInPlayer.Frames(15);

		// About half a beat at 60 a minute; the fibres contract to at most 80 % with this much water damage.
		MegaMorph[] gewebe = control.gewebeInstantiator.instantiatedObject.GetComponentsInChildren<MegaMorph>();
		float contraction = gewebe[0].GetPercent(0);
		Assert.InRange(contraction, 60f, 80f);
		Assert.Equal(contraction, gewebe[1].GetPercent(0));
		Assert.Equal(5, blitzer.numSimultanousSpawns);
		Assert.True(control.playPauseButton.isActive);
		RunUntil(() => DrawnMesh().triangles.Length > 0, 10);
		Assert.Equal(0, DrawnMesh().triangles.Length / 6 % 5);

		// Paused: the beat and the sparks stand still, after those at their end are gone.
		Click("Play");
		Assert.True(blitzer.doPause);
		StandInPlayer.Frame();
		float paused = gewebe[0].GetPercent(0);
		int sparks = DrawnMesh().triangles.Length;
		StandInPlayer.Frames(20);
		Assert.Equal(paused, gewebe[0].GetPercent(0), 4);
		Assert.Equal(sparks, DrawnMesh().triangles.Length);
		Click("Play");
		StandInPlayer.Frames(5);
		Assert.False(blitzer.doPause);
		Assert.NotEqual(paused, gewebe[0].GetPercent(0));

		// Leaving the scene takes the sparks' mesh with it.
		Press(KeyCode.RightArrow);
		StandInPlayer.Frames(3);
		Assert.Null(GameObject.Find("Billboard Mesh"));
	}

	static Mesh DrawnMesh()
	{
		return GameObject.Find("Billboard Mesh").GetComponent<MeshFilter>().sharedMesh;
	}

	// -- Job: the pump cycle ---------------------------------------------------------------------

	[Fact]
	public void PumpCyclePlaysTheHeartWithTheEngineAndTurnsTheValve()
	{
		PumpCycleControl control = OpenScene<PumpCycleControl>(2, 2);
		float percent = control.positionSlider.percentValue;
		StandInPlayer.Frames(2);

		// Playing: a cycle in 2 s.
		Assert.True(control.playPauseButton.isActive);
		Assert.Equal(percent + 2 * StandInPlayer.frameStep * 0.5f, HeartAnimatorBase.globalAnimPercent, 4);

		// Moving the slider stops the play; the valve is half open in the rapid filling, the engine
		// 0.17 ahead and its flash twice as fast, at the third of its eight frames.
		SliderCell(0).uISlider.value = 0.475f;
		Assert.False(control.playPauseButton.isActive);
		StandInPlayer.Frames(3);
		Assert.Equal(0.475f, HeartAnimatorBase.globalAnimPercent, 4);
		Assert.Equal(45f, control.valve.localEulerAngles.z, 2);
		Assert.Equal(0.645f, control.engineAnimation.percent, 4);
		Assert.Equal(1.29f, control.engineAnimation.flashSpriteSheet.percent, 4);
		Assert.Equal(new Vector2(0.5f, 0.5f), control.engineAnimation.flashSpriteSheet.GetComponent<Renderer>().sharedMaterial.mainTextureOffset);
		SliderCell(0).uISlider.value = 0.2f;
		StandInPlayer.Frame();
		Assert.Equal(0f, control.valve.localEulerAngles.z, 2);
		SliderCell(0).uISlider.value = 0.7f;
		StandInPlayer.Frame();
		Assert.Equal(90f, control.valve.localEulerAngles.z, 2);

		// Played from the click's release: that frame and five more.
		Click("Play");
		StandInPlayer.Frames(5);
		Assert.True(control.playPauseButton.isActive);
		Assert.Equal(0.7f + 6 * StandInPlayer.frameStep * 0.5f, HeartAnimatorBase.globalAnimPercent, 3);

		// A sideways drag over the 3D cell turns the heart, and the engine with it, up to 60 degrees.
		Pointer.Drag(ContentsOf<BookContentScene3D>(BookPageView.activePage.pageData).Single().gameObject, new Vector2(Screen.width, 0), 1);
		StandInPlayer.Frames(3);
		Assert.Equal(300f, control.heartRotator.eulerAngles.y, 2);
		Assert.Equal(300f, control.engineAnimation.transform.eulerAngles.y, 2);
	}

	// -- Job: the heart muscle zoom --------------------------------------------------------------

	[Fact]
	public void HeartMuscleZoomGoesFromHeartToCellToMitochondrionAndBack()
	{
		HeartMuscleZoomControl control = OpenScene<HeartMuscleZoomControl>(2, 3);
		HeartAnimatorCut heartCut = control.heartInstantiator.instantiatedObject.GetComponent<HeartAnimatorCut>();
		HeartMuscleCellWithParticlesControl cell = control.cellInstantiator.instantiatedObject.GetComponent<HeartMuscleCellWithParticlesControl>();
		MitochondrionLightning mito = control.mitoInstantiator.instantiatedObject.GetComponent<MitochondrionLightning>();
		BookContentSlider nutrients = SliderCell(1);
		Assert.Equal(new[] { "Nutrients", "few", "many" }, new[] { nutrients.title.text, nutrients.minText.text, nutrients.maxText.text });
		nutrients.uISlider.value = 1f;
		StandInPlayer.Frame();

		// The heart first; the controls play its cycle at the slider's speed.
		Assert.True(heartCut.gameObject.activeSelf);
		Assert.False(cell.gameObject.activeSelf || mito.gameObject.activeSelf);
		Assert.True(control.micronutrientSlider.hidden);
		Assert.False(control.backgroundSetter.enabled);
		Assert.False(HeartAnimatorBase.globalPlaySounds);
		HeartAnimatorBase.globalAnimPercent = 0f;
		StandInPlayer.Frames(6);
		Assert.Equal(6 * StandInPlayer.frameStep * 0.5f, HeartAnimatorBase.globalAnimPercent, 4);
		SliderCell(0).uISlider.value = 0.75f;
		Assert.Equal(1.8125f, control.controls.speedSlider.value, 4);
		StandInPlayer.Frames(6);
		Assert.Equal((6 + 6 * 1.8125f) * StandInPlayer.frameStep * 0.5f, HeartAnimatorBase.globalAnimPercent, 4);

		// In: into the heart, then the cell, which plays with the heart and gets the micronutrients.
		Click("Zoom in");
		RunUntil(() => cell.gameObject.activeSelf && !control.transZoomToCellFromHeart.isPlaying, 300);
		Assert.False(heartCut.gameObject.activeSelf);
		Assert.False(control.micronutrientSlider.hidden);
		Assert.True(control.backgroundSetter.enabled);
		float cycle = HeartAnimatorBase.globalAnimPercent;
		StandInPlayer.Frame();
		Assert.Equal(cycle, cell.animPercent, 4);
		Assert.Equal(1f, cell.micronutrientParticleStrength);
		Assert.Equal(1000, cell.micronutrientParticles.particleCount);
		Assert.Equal(0f, cell.animationDamping);

		// In: the mitochondrion; the cell fades to a quarter, the heart stops, the controls hide.
		Click("Zoom in");
		Assert.False(control.controls.isPlaying);
		Assert.True(control.controls.playPauseButton.hidden && control.controls.speedSlider.hidden);
		StandInPlayer.Frames(20);
		Assert.InRange(cell.alpha, 0.26f, 0.99f);
		RunUntil(() => !control.transZoomToMito.isPlaying, 120);
		StandInPlayer.Frame();
		Assert.True(mito.gameObject.activeSelf);
		Assert.Equal(0f, HeartAnimatorBase.globalAnimPercent);
		Assert.Equal(500, mito.particleCount);
		Assert.InRange(cell.alpha, 0.25f, 0.27f);
		Assert.Equal(0.25f, cell.muskel_Zelle_001.GetComponent<Renderer>().sharedMaterials[0].GetColor("_Color").a, 1);

		// Out: back to the cell, which plays again, opaque.
		Click("Zoom out");
		Assert.True(control.controls.isPlaying);
		RunUntil(() => !control.transZoomToCellFromMito.isPlaying, 120);
		StandInPlayer.Frame();
		Assert.Equal(1f, cell.alpha);
		Assert.False(mito.gameObject.activeSelf);
		Assert.True(HeartAnimatorBase.globalAnimPercent > 0f);

		// Out: the heart; a zoom out there does nothing.
		Click("Zoom out");
		Assert.True(heartCut.gameObject.activeSelf);
		Assert.False(cell.gameObject.activeSelf);
		Assert.True(control.transZoomToHeart.isPlaying);
		Click("Zoom out");
		Assert.True(heartCut.gameObject.activeSelf);
	}

	// -- Job: the blood components centrifuge ------------------------------------------------------

	[Fact]
	public void CentrifugeSeparatesTheBloodAndTheShakerMixesItAgain()
	{
		BloodComponentsControl control = OpenScene<BloodComponentsControl>(2, 8);
		TestTubeLiquidControl liquid = control.testTube.GetComponentInChildren<TestTubeLiquidControl>();
		Assert.False(control.zentrifuge.GetComponent<Renderer>().enabled);

		Click("Separate");
		Assert.False(control.separateButton.interactable);
		Assert.True(control.mixButton.interactable);
		// Twelve tubes come down into the centrifuge and spin with it.
		RunUntil(() => control.zentrifugState == BloodComponentsControl.ZentrifugStates.Spin, 200);
		Assert.True(control.zentrifuge.GetComponent<Renderer>().enabled);
		Assert.Equal(12, control.zentrifuge.transform.childCount);
		RunUntil(() => control.zentrifugState == BloodComponentsControl.ZentrifugStates.Outtro, 300);
		Assert.All(UnityEngine.Object.FindObjectsOfType<TestTubeLiquidControl>(), l => Assert.Equal(1f, l.lerp));
		RunUntil(() => control.zentrifugState == BloodComponentsControl.ZentrifugStates.None, 200);
		StandInPlayer.Frame();

		// Separated, the scene's own tube is back in its place, the copies and centrifuge gone.
		Assert.Single(UnityEngine.Object.FindObjectsOfType<TestTubeLiquidControl>());
		Assert.Equal(1f, liquid.lerp);
		Assert.Same(control.transform, control.testTube.transform.parent);
		Assert.Equal(new Vector3(0, 4f, 3.8f), control.testTube.transform.localPosition);
		Assert.False(control.zentrifuge.GetComponent<Renderer>().enabled);

		// Separating again changes nothing; mixing shakes the tube back to one liquid, in real time
		// also while the application is paused.
		Click("Separate");
		Assert.Equal(BloodComponentsControl.ZentrifugStates.None, control.zentrifugState);
		CoreBasePrefs.applicationPaused = true;
		try
		{
			Click("Mix");
			StandInPlayer.Frames(30);
			Assert.InRange(liquid.lerp, 0.01f, 0.99f);
			RunUntil(() => control.zentrifugState == BloodComponentsControl.ZentrifugStates.None, 200);
		}
		finally
		{
			CoreBasePrefs.applicationPaused = false;
		}
		Assert.Equal(0f, liquid.lerp);
		Assert.True(control.separateButton.interactable);
		Assert.False(control.mixButton.interactable);
	}

	// -- Job: the blood circuit ------------------------------------------------------------------

	[Fact]
	public void BloodCircuitOpensTheHeartAndBlinksTheChosenCircuit()
	{
		HeartAnimatorBase.globalPlaySounds = true;
		BloodCircuitControl control = OpenScene<BloodCircuitControl>(2, 9);

		// The full heart first, silent.
		HeartAnimatorBase heartFull = control.heartFullInstantiator.instantiatedObject.GetComponent<HeartAnimatorBase>();
		HeartAnimatorBase.globalAnimPercent = 1.31f;
		StandInPlayer.Frame();
		Assert.False(control.openCloseButton.isActive);
		Assert.False(HeartAnimatorBase.globalPlaySounds);
		Assert.All(heartFull.heartSounds, a => Assert.False(a.isPlaying));

		// Opened: the cut heart, showing only the arrows out of the two chambers.
		Click("Open");
		StandInPlayer.Frame();
		Assert.True(control.heartFullInstantiator.instantiatedObject == null);
		HeartAnimatorCut heartCut = control.heartCutInstantiator.instantiatedObject.GetComponent<HeartAnimatorCut>();
		Assert.True(control.openCloseButton.isActive);
		Assert.Equal(new[] { false, true, false, true, false, false }, heartCut.arrows.exits.Select(a => a.activeSelf));
		Assert.All(heartCut.arrows.entries, a => Assert.False(a.activeSelf));
		Click("Open");
		StandInPlayer.Frame();
		Assert.True(control.heartCutInstantiator.instantiatedObject == null);
		Assert.NotNull(control.heartFullInstantiator.instantiatedObject);

		// The small circuit blinks four times, 0.3 s on and 0.3 s off, and ends as it was.
		MeshRenderer lungRenderer = control.smallCircuitObjectsToHighlight[0];
		Click("Small circuit");
		int blinks = 0, frames = 0;
		bool on = false;
		for (int i = 0; i < 200; i++)
		{
			StandInPlayer.Frame();
			bool highlighted = lungRenderer.sharedMaterial == control.highlightMaterial;
			if (highlighted && !on) blinks++;
			if (highlighted) frames++;
			on = highlighted;
			Assert.Equal("body (Instance)", control.bigCircuitObjectsToHighlight[0].sharedMaterial.name);
		}
		Assert.Equal(4, blinks);
		Assert.InRange(frames, 4 * 17, 4 * 19);
		Assert.Equal("lung (Instance)", lungRenderer.sharedMaterial.name);

		// The big circuit next; a switch midway leaves the small one as it was.
		Click("Small circuit");
		StandInPlayer.Frame();
		Click("Big circuit");
		StandInPlayer.Frame();
		Assert.Equal("lung (Instance)", lungRenderer.sharedMaterial.name);
		Assert.Same(control.highlightMaterial, control.bigCircuitObjectsToHighlight[0].sharedMaterial);
	}

	// -- Job: the scenes without controls ----------------------------------------------------------

	[Fact]
	public void ScenesWithoutControlsOpenFromTheirPagesAndTheFlightSetsItsFog()
	{
		StartBook();
		foreach ((int page, Type type) in new[] { (4, typeof(HeartFunctionCellsControl)), (5, typeof(CellEmptyControl)), (6, typeof(CellsWithArrowsControl)), (10, typeof(CellFlightController)) })
		{
			OpenPage(2, page);
			RunUntil(() => Book3DSceneManager.actualBaseControl != null && Book3DSceneManager.actualBaseControl.GetType() == type);
		}
		StandInPlayer.Frame();
		Assert.True(RenderSettings.fog);
		Assert.Equal(FogMode.Exponential, RenderSettings.fogMode);
	}
}
