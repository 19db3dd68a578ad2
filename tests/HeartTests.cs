using System;
using System.Collections.Generic;
using System.IO;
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
		Assert.Equal(HeartPhases.GetAortaPressureCurve(0.5f), aorta[4].curveFunction(0.5f));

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

		// Born and dying particles have no size; halfway they are full-sized.
		PBBaseParticle particle = new PBBaseParticle(emitter, 0.8f, 1f, 0f, null);
		Assert.Equal(0f, particle.size);
		particle.percent = 0.5f;
		Assert.Equal(0.8f, particle.size, 4);
		particle.percent = 1f;
		Assert.Equal(0f, particle.size, 4);

		emitter.particleCount = 1;
		StandInPlayer.Frame();
		Assert.Single(particles);
		Assert.Equal(6, DrawnMesh().triangles.Length);
	}

	// Two places on the first triangle, as triangle index and barycentric u and v, in a Resources
	// folder at Precalc/flashes.
	void WriteFlashPlaces()
	{
		Application.dataPath = Path.Combine(folder, "Assets");
		Directory.CreateDirectory(Path.Combine(Application.dataPath, "Resources", "Precalc"));
		using (BinaryWriter w = new BinaryWriter(File.Create(Path.Combine(Application.dataPath, "Resources", "Precalc", "flashes.bytes"))))
		{
			w.Write(2); w.Write(0); w.Write(0);
			w.Write(0.2f); w.Write(0.5f);
			w.Write(0.3f); w.Write(0.25f);
		}
	}

	[Fact]
	public void SparksAreDrawnUntilTheirLifeTimeEndsAndKeepItWhilePaused()
	{
		string dataPath = Application.dataPath;
		try
		{
			WriteFlashPlaces();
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

			// Three sparks, on one of the two places, moved 0.02 toward the camera.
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
		finally
		{
			Application.dataPath = dataPath;
		}
	}

	// -- Job: material and transparency effects -----------------------------------------------

	static MegaMorph Morph(string name, params string[] materials)
	{
		GameObject go = New(name, typeof(MeshRenderer));
		go.GetComponent<Renderer>().sharedMaterials = materials.Select(m => new Material((Shader)null) { name = m }).ToArray();
		MegaMorph morph = go.AddComponent<MegaMorph>();
		morph.SetPercent(0, 0f);
		return morph;
	}

	[Fact]
	public void CellFadesThroughItsTransparentMaterialsAndEffectsSetQueuesAndBounds()
	{
		Camera camera = MainCamera();
		GameObject go = Off("Cell");
		HeartMuscleCellWithParticlesControl cell = go.AddComponent<HeartMuscleCellWithParticlesControl>();
		cell.gelbes_etwas = Morph("gelbes_etwas", "retikulum");
		cell.muskel_Zelle_001 = Morph("muskel_Zelle_001", "zelle", "aterie");
		cell.musklestrang = Morph("musklestrang", "muskel_wand");
		cell.zelle_trans = new Material((Shader)null) { name = "zelle_trans" };
		cell.aterie_trans = new Material((Shader)null) { name = "aterie_trans" };
		cell.lightning = Off("Lightning").AddComponent<HeartMuscleCellLightning>();
		cell.micronutrientParticles = Off("Micronutrients").AddComponent<PBSpline>();
		go.SetActive(true);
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

	// -- The scenes' controls and prefabs, as the scenes hold them --------------------------------

	static GameObject prefabs;

	// A prefab stands under an inactive holder: its copies come out active, as a prefab's do.
	static GameObject Prefab(string name)
	{
		if (!prefabs) prefabs = Off("Prefabs");
		GameObject go = new GameObject(name);
		go.transform.SetParent(prefabs.transform);
		return go;
	}

	static PrefabInstantiator Instantiator(GameObject prefab)
	{
		PrefabInstantiator instantiator = new GameObject(prefab.name + " Instantiator").AddComponent<PrefabInstantiator>();
		instantiator.objectToInstantiate = prefab;
		instantiator.executeOnStart = false;
		instantiator.deleteMyGameObjectWhenDone = instantiator.deleteMeWhenDone = false;
		return instantiator;
	}

	static T Widget<T>(string name) where T : CoreUIObject
	{
		return New(name, typeof(RectTransform), typeof(CanvasGroup)).AddComponent<T>();
	}

	static CoreUIEventButton Button(string name)
	{
		CoreUIWidget widget = Widget<CoreUIWidget>(name);
		widget.gameObject.AddComponent<Button>();
		CoreUIEventButton button = widget.gameObject.AddComponent<CoreUIEventButton>();
		button.coreUIWidget = widget;
		return button;
	}

	// The slider's parts and its value-changed call, as the slider prefab joins them.
	static T Slider<T>(string name) where T : CoreUISlider
	{
		T slider = Widget<T>(name);
		slider.slider = New("Slider", typeof(RectTransform), typeof(Slider)).GetComponent<Slider>();
		slider.slider.transform.SetParent(slider.transform);
		slider.slider.onValueChanged.AddListener(v => slider.SliderValueChanged());
		slider.sliderArea = New("Area", typeof(RectTransform)).GetComponent<RectTransform>();
		slider.sliderHandle = New("Handle", typeof(RectTransform)).GetComponent<RectTransform>();
		slider.titleButton = new GameObject("Title").AddComponent<CoreUIButton>();
		return slider;
	}

	static void Scene()
	{
		SceneObjects.Make("heartScene");
		SetStatic(typeof(CoreSceneController), "firstStart", false);
	}

	// -- Job: the blood circuit ------------------------------------------------------------------

	[Fact]
	public void BloodCircuitOpensTheHeartAndBlinksTheChosenCircuit()
	{
		Scene();
		HeartAnimatorBase.globalPlaySounds = true;
		GameObject full = Prefab("HeartFull");
		HeartAnimatorBase fullAnimator = full.AddComponent<HeartAnimatorBase>();
		fullAnimator.animator = full.AddComponent<Animator>();
		fullAnimator.animationStateName = "Beat";
		fullAnimator.heartSounds = new[] { full.AddComponent<AudioSource>(), full.AddComponent<AudioSource>() };
		GameObject cut = Prefab("HeartCut");
		HeartArrows arrows = new GameObject("Arrows").AddComponent<HeartArrows>();
		arrows.transform.SetParent(cut.transform);
		arrows.entries = Enumerable.Range(0, 6).Select(i => new GameObject("In" + i)).ToArray();
		arrows.exits = Enumerable.Range(0, 6).Select(i => new GameObject("Out" + i)).ToArray();
		foreach (GameObject a in arrows.entries.Concat(arrows.exits)) a.transform.SetParent(arrows.transform);
		cut.AddComponent<HeartAnimatorCut>().arrows = arrows;

		GameObject go = new GameObject("BloodCircuit");
		BloodCircuitControl control = go.AddComponent<BloodCircuitControl>();
		Material lung = new Material((Shader)null) { name = "lung" };
		Material body = new Material((Shader)null) { name = "body" };
		control.smallCircuitObjectsToHighlight = new[] { New("Lung", typeof(MeshRenderer)).GetComponent<MeshRenderer>() };
		control.smallCircuitObjectsToHighlight[0].sharedMaterial = lung;
		control.bigCircuitObjectsToHighlight = new[] { New("Body", typeof(MeshRenderer)).GetComponent<MeshRenderer>() };
		control.bigCircuitObjectsToHighlight[0].sharedMaterial = body;
		control.highlightMaterial = new Material((Shader)null) { name = "highlight" };
		control.heartFullInstantiator = Instantiator(full);
		control.heartCutInstantiator = Instantiator(cut);
		control.openCloseButton = Button("OpenClose");
		StandInPlayer.Frame();

		// The full heart first, beating at the cycle's percent, silent.
		HeartAnimatorBase.globalAnimPercent = 1.31f;
		StandInPlayer.Frame();
		HeartAnimatorBase heartFull = control.heartFullInstantiator.instantiatedObject.GetComponent<HeartAnimatorBase>();
		Assert.Equal(0.31f, heartFull.animator.GetCurrentAnimatorStateInfo(0).normalizedTime, 4);
		Assert.True(heartFull.animator.GetCurrentAnimatorStateInfo(0).IsName("Beat"));
		Assert.False(control.openCloseButton.isActive);
		Assert.False(HeartAnimatorBase.globalPlaySounds);
		Assert.All(heartFull.heartSounds, a => Assert.False(a.isPlaying));

		// Opened: the cut heart, showing only the arrows out of the two chambers.
		control.openCloseButton.Execute();
		StandInPlayer.Frame();
		Assert.True(control.heartFullInstantiator.instantiatedObject == null);
		HeartAnimatorCut heartCut = control.heartCutInstantiator.instantiatedObject.GetComponent<HeartAnimatorCut>();
		Assert.True(control.openCloseButton.isActive);
		Assert.Equal(new[] { false, true, false, true, false, false }, heartCut.arrows.exits.Select(a => a.activeSelf));
		Assert.All(heartCut.arrows.entries, a => Assert.False(a.activeSelf));
		control.openCloseButton.Execute();
		StandInPlayer.Frame();
		Assert.True(control.heartCutInstantiator.instantiatedObject == null);
		Assert.NotNull(control.heartFullInstantiator.instantiatedObject);

		// The small circuit blinks four times, 0.3 s on and 0.3 s off, and ends as it was.
		MeshRenderer lungRenderer = control.smallCircuitObjectsToHighlight[0];
		CoreSceneController.TriggerGlobalEvent("BC_highlightSmallCircuit");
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
		CoreSceneController.TriggerGlobalEvent("BC_highlightSmallCircuit");
		StandInPlayer.Frame();
		CoreSceneController.TriggerGlobalEvent("BC_highlightBigCircuit");
		StandInPlayer.Frame();
		Assert.Equal("lung (Instance)", lungRenderer.sharedMaterial.name);
		Assert.Same(control.highlightMaterial, control.bigCircuitObjectsToHighlight[0].sharedMaterial);
	}

	// -- Job: the blood components centrifuge ------------------------------------------------------

	[Fact]
	public void CentrifugeSeparatesTheBloodAndTheShakerMixesItAgain()
	{
		Scene();
		GameObject go = new GameObject("BloodComponents");
		BloodComponentsControl control = go.AddComponent<BloodComponentsControl>();
		control.testTube = new GameObject("TestTube");
		TestTubeLiquidControl liquid = new GameObject("Liquid").AddComponent<TestTubeLiquidControl>();
		liquid.transform.SetParent(control.testTube.transform);
		control.zentrifuge = New("Zentrifuge", typeof(MeshRenderer));
		control.separateButton = Button("Separate");
		control.mixButton = Button("Mix");
		StandInPlayer.Frame();
		Assert.False(control.zentrifuge.GetComponent<Renderer>().enabled);

		CoreSceneController.TriggerGlobalEvent("BC_separate");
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
		Assert.Same(go.transform, control.testTube.transform.parent);
		Assert.Equal(new Vector3(0, 4f, 3.8f), control.testTube.transform.localPosition);
		Assert.False(control.zentrifuge.GetComponent<Renderer>().enabled);

		// Separating again changes nothing; mixing shakes the tube back to one liquid.
		CoreSceneController.TriggerGlobalEvent("BC_separate");
		Assert.Equal(BloodComponentsControl.ZentrifugStates.None, control.zentrifugState);
		CoreSceneController.TriggerGlobalEvent("BC_mix");
		StandInPlayer.Frames(30);
		Assert.InRange(liquid.lerp, 0.01f, 0.99f);
		RunUntil(() => control.zentrifugState == BloodComponentsControl.ZentrifugStates.None, 200);
		Assert.Equal(0f, liquid.lerp);
		Assert.True(control.separateButton.interactable);
		Assert.False(control.mixButton.interactable);
	}

	// -- Job: the pump cycle ---------------------------------------------------------------------

	[Fact]
	public void PumpCyclePlaysTheHeartWithTheEngineAndTurnsTheValve()
	{
		Scene();
		GameObject go = new GameObject("PumpCycle");
		PumpCycleControl control = go.AddComponent<PumpCycleControl>();
		control.engineAnimation = New("Engine", typeof(Animator)).AddComponent<EngineAnimation>();
		control.engineAnimation.animator = control.engineAnimation.GetComponent<Animator>();
		control.engineAnimation.flashSpriteSheet = New("Flash", typeof(MeshRenderer)).AddComponent<SpriteSheet>();
		control.engineAnimation.flashSpriteSheet.GetComponent<Renderer>().sharedMaterial = new Material((Shader)null) { name = "flash" };
		control.engineAnimation.flashSpriteSheet.columns = 4;
		control.engineAnimation.flashSpriteSheet.rows = 2;
		control.positionSlider = Slider<CoreUISlider>("Position");
		control.playPauseButton = Button("PlayPause");
		control.heartRotator = new GameObject("HeartRotator").transform;
		control.valve = new GameObject("Valve").transform;
		StandInPlayer.Frames(2);

		// Playing: a cycle in 2 s, the engine 0.17 ahead, its flash twice as fast.
		Assert.True(control.playPauseButton.isActive);
		Assert.Equal(2 * StandInPlayer.frameStep * 0.5f, control.positionSlider.percentValue, 4);
		Assert.Equal(control.positionSlider.percentValue, HeartAnimatorBase.globalAnimPercent, 4);
		Assert.Equal(0.17f + HeartAnimatorBase.globalAnimPercent, control.engineAnimation.animator.GetCurrentAnimatorStateInfo(0).normalizedTime, 3);
		Assert.Equal(2 * control.engineAnimation.percent, control.engineAnimation.flashSpriteSheet.percent, 4);
		// Flash percent 0.35 is the third of eight frames, in the top row.
		Assert.Equal(new Vector2(0.5f, 0.5f), control.engineAnimation.flashSpriteSheet.GetComponent<Renderer>().sharedMaterial.mainTextureOffset);

		// Dragging the slider stops the play; the valve is half open in the rapid filling.
		control.positionSlider.slider.value = 0.475f;
		Assert.False(control.playPauseButton.isActive);
		StandInPlayer.Frames(3);
		Assert.Equal(0.475f, HeartAnimatorBase.globalAnimPercent, 4);
		Assert.Equal(45f, control.valve.localEulerAngles.z, 2);
		control.positionSlider.percentValue = 0.2f;
		StandInPlayer.Frame();
		Assert.Equal(0f, control.valve.localEulerAngles.z, 2);
		control.positionSlider.percentValue = 0.7f;
		StandInPlayer.Frame();
		Assert.Equal(90f, control.valve.localEulerAngles.z, 2);

		control.playPauseButton.Execute();
		StandInPlayer.Frames(6);
		Assert.True(control.playPauseButton.isActive);
		Assert.Equal(0.7f + 6 * StandInPlayer.frameStep * 0.5f, HeartAnimatorBase.globalAnimPercent, 3);

		// A sideways drag turns the heart, and the engine with it, up to 60 degrees.
		CoreCamera.instance.cameraInputManager.UserRotateHorizontal(1f);
		StandInPlayer.Frames(3);
		Assert.Equal(300f, control.heartRotator.eulerAngles.y, 2);
		Assert.Equal(300f, control.engineAnimation.transform.eulerAngles.y, 2);
	}

	// -- Job: the heart muscle zoom --------------------------------------------------------------

	static CoreCameraTransitionInstance Zoom(string name, float zoom)
	{
		CoreCameraTransitionInstance transition = new GameObject(name).AddComponent<CoreCameraTransitionInstance>();
		CoreCameraValues goal = CoreCamera.instance.GetValues();
		goal.zoom = zoom;
		transition.coreCameraTransition.goalValues = goal;
		transition.coreCameraTransition.transition.type = (int)TransitionType.QUAD;
		transition.coreCameraTransition.transition.ease = (int)TransitionEase.IN_OUT;
		return transition;
	}

	[Fact]
	public void HeartMuscleZoomGoesFromHeartToCellToMitochondrionAndBack()
	{
		Scene();
		HeartAnimatorBase.globalAnimPercent = 0f;
		GameObject heart = Prefab("Heart");
		heart.AddComponent<HeartAnimatorCut>();

		GameObject cellPrefab = Prefab("Cell");
		HeartMuscleCellWithParticlesControl cellPrefabControl = cellPrefab.AddComponent<HeartMuscleCellWithParticlesControl>();
		foreach (MegaMorph morph in new[] { cellPrefabControl.gelbes_etwas = Morph("gelbes_etwas", "retikulum"), cellPrefabControl.muskel_Zelle_001 = Morph("muskel_Zelle_001", "zelle", "aterie"), cellPrefabControl.musklestrang = Morph("musklestrang", "muskel_wand") })
		{
			morph.transform.SetParent(cellPrefab.transform);
		}
		cellPrefabControl.zelle_trans = new Material((Shader)null) { name = "zelle_trans" };
		cellPrefabControl.aterie_trans = new Material((Shader)null) { name = "aterie_trans" };
		cellPrefabControl.lightning = Off("Lightning", cellPrefab.transform).AddComponent<HeartMuscleCellLightning>();
		cellPrefabControl.micronutrientParticles = Off("Micronutrients", cellPrefab.transform).AddComponent<PBSpline>();

		GameObject mitoPrefab = Prefab("Mito");
		MitochondrionLightning mitoPrefabLightning = mitoPrefab.AddComponent<MitochondrionLightning>();
		mitoPrefabLightning.particleSystem = mitoPrefab.AddComponent<ParticleSystem>();
		mitoPrefabLightning.targetMeshFilter = MeshObject("Mitochondrion", new[] { Vector3.zero, Vector3.one, Vector3.up }, new[] { 0, 1, 2 }).GetComponent<MeshFilter>();
		mitoPrefabLightning.targetMeshFilter.transform.SetParent(mitoPrefab.transform);

		GameObject go = Off("HeartMuscleZoom");
		HeartMuscleZoomControl control = go.AddComponent<HeartMuscleZoomControl>();
		control.heartInstantiator = Instantiator(heart);
		control.cellInstantiator = Instantiator(cellPrefab);
		control.mitoInstantiator = Instantiator(mitoPrefab);
		control.transZoomToHeart = Zoom("ToHeart", 30);
		control.transZoomInHeart = Zoom("InHeart", 10);
		control.transZoomFromCell = Zoom("FromCell", 40);
		control.transZoomToCellFromHeart = Zoom("ToCellFromHeart", 20);
		control.transZoomToCellFromMito = Zoom("ToCellFromMito", 20);
		control.transZoomToMito = Zoom("ToMito", 5);
		control.backgroundSetter = new GameObject("Background").AddComponent<CoreCameraBackgroundSetter>();
		control.controls = new GameObject("Controls").AddComponent<HeartControlsBase>();
		control.controls.playPauseButton = Button("PlayPause");
		control.controls.speedSlider = Slider<CoreUISpeedSlider>("Speed");
		control.micronutrientSlider = Slider<MicronutrientSlider>("Micronutrients");
		go.SetActive(true);
		HeartAnimatorCut heartCut = control.heartInstantiator.instantiatedObject.GetComponent<HeartAnimatorCut>();
		HeartMuscleCellWithParticlesControl cell = control.cellInstantiator.instantiatedObject.GetComponent<HeartMuscleCellWithParticlesControl>();
		MitochondrionLightning mito = control.mitoInstantiator.instantiatedObject.GetComponent<MitochondrionLightning>();
		control.controls.speedSlider.maxValue = 4f;
		control.controls.speedSlider.value = 1f;
		control.micronutrientSlider.percentValue = 1f;
		StandInPlayer.Frame();

		// The heart first; the controls play its cycle at the slider's speed.
		Assert.True(heartCut.gameObject.activeSelf);
		Assert.False(cell.gameObject.activeSelf || mito.gameObject.activeSelf);
		Assert.True(control.micronutrientSlider.hidden);
		Assert.False(control.backgroundSetter.enabled);
		Assert.False(HeartAnimatorBase.globalPlaySounds);
		float percent = HeartAnimatorBase.globalAnimPercent;
		Assert.InRange(percent, 0.001f, 0.1f);
		StandInPlayer.Frames(6);
		Assert.Equal(percent + 6 * StandInPlayer.frameStep * 0.5f, HeartAnimatorBase.globalAnimPercent, 4);
		control.controls.speedSlider.value = 2f;
		StandInPlayer.Frames(6);
		Assert.Equal(percent + 18 * StandInPlayer.frameStep * 0.5f, HeartAnimatorBase.globalAnimPercent, 4);

		// In: into the heart, then the cell, which plays with the heart and gets the micronutrients.
		CoreSceneController.TriggerGlobalEvent("HMZ_zoomIn");
		RunUntil(() => cell.gameObject.activeSelf && !control.transZoomToCellFromHeart.isPlaying, 300);
		Assert.False(heartCut.gameObject.activeSelf);
		Assert.False(control.micronutrientSlider.hidden);
		Assert.True(control.backgroundSetter.enabled);
		StandInPlayer.Frame();
		Assert.Equal(HeartAnimatorBase.globalAnimPercent, cell.animPercent, 4);
		Assert.Equal(1f, cell.micronutrientParticleStrength);
		Assert.Equal(1000, cell.micronutrientParticles.particleCount);
		Assert.Equal(0f, cell.animationDamping);

		// In: the mitochondrion; the cell fades to a quarter, the heart stops, the controls hide.
		CoreSceneController.TriggerGlobalEvent("HMZ_zoomIn");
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
		CoreSceneController.TriggerGlobalEvent("HMZ_zoomOut");
		Assert.True(control.controls.isPlaying);
		RunUntil(() => !control.transZoomToCellFromMito.isPlaying, 120);
		StandInPlayer.Frame();
		Assert.Equal(1f, cell.alpha);
		Assert.False(mito.gameObject.activeSelf);
		Assert.True(HeartAnimatorBase.globalAnimPercent > 0f);

		// Out: the heart; a zoom out there does nothing.
		CoreSceneController.TriggerGlobalEvent("HMZ_zoomOut");
		Assert.True(heartCut.gameObject.activeSelf);
		Assert.False(cell.gameObject.activeSelf);
		Assert.True(control.transZoomToHeart.isPlaying);
		CoreSceneController.TriggerGlobalEvent("HMZ_zoomOut");
		Assert.True(heartCut.gameObject.activeSelf);
	}

	// -- Job: the cell scenes --------------------------------------------------------------------

	[Fact]
	public void CellSceneShowsTheOpaqueCutOrTransparentCell()
	{
		Scene();
		CoreMarker.displayType = CoreMarkerDisplayType.INTERACTIVE;
		Book_CellController control = new GameObject("Cell").AddComponent<Book_CellController>();
		control.cellFull = new GameObject("Full");
		control.cellCut = new GameObject("Cut");
		control.cellTransparent = new GameObject("Transparent");
		control.micronutrientSlider = Slider<MicronutrientSlider>("Micronutrients");
		control.micronutrientSlider.hidden = true;
		StandInPlayer.Frame();

		// The cut cell first, with the micronutrient slider.
		Assert.Equal(new[] { false, true, false }, new[] { control.cellFull, control.cellCut, control.cellTransparent }.Select(c => c.activeSelf));
		Assert.False(control.micronutrientSlider.hidden);
		CoreSceneController.TriggerGlobalEvent("CL_transparent");
		Assert.Equal(new[] { false, false, true }, new[] { control.cellFull, control.cellCut, control.cellTransparent }.Select(c => c.activeSelf));
		CoreSceneController.SetGlobalState("CL_opaque");
		Assert.Equal(new[] { true, false, false }, new[] { control.cellFull, control.cellCut, control.cellTransparent }.Select(c => c.activeSelf));
		CoreSceneController.TriggerGlobalEvent("CL_unknown");
		Assert.Equal(Book_CellController.CellState.CELL_OPAQUE, control.cellState);

		// Leaving the scene puts back the marker display that it found.
		CoreMarker.displayType = CoreMarkerDisplayType.NONE;
		UnityEngine.Object.Destroy(control.gameObject);
		StandInPlayer.Frame();
		Assert.Equal(CoreMarkerDisplayType.INTERACTIVE, CoreMarker.displayType);
		CoreMarker.displayType = CoreMarkerDisplayType.ALL;
	}

	// -- Job: the muscle tissue with its sparks ----------------------------------------------------

	[Fact]
	public void MuscleTissueBeatsWithSparksAndPausesBoth()
	{
		string dataPath = Application.dataPath;
		try
		{
			Scene();
			WriteFlashPlaces();
			Camera camera = MainCamera();
			GameObject tissue = Prefab("Gewebe");
			MegaMorph[] fibres = { Morph("Faser1"), Morph("Faser2") };
			foreach (MegaMorph m in fibres) m.transform.SetParent(tissue.transform);

			GameObject emitter = new GameObject("BlitzEmitter");
			Blitzer blitzer = emitter.AddComponent<Blitzer>();
			blitzer.FilenameBinary = "Precalc/flashes";
			blitzer.mainGameObject = MeshObject("Muskel", new[] { new Vector3(0, 0, 5), new Vector3(1, 0, 5), new Vector3(0, 1, 5) }, new[] { 0, 1, 2 });
			blitzer.billboardObject = Billboards("Spark").gameObject;
			blitzer.myCamera = camera;

			Book_MuskelgewebeController control = new GameObject("Muskelgewebe").AddComponent<Book_MuskelgewebeController>();
			control.gewebeInstantiator = Instantiator(tissue);
			control.blitzEmitter = emitter;
			control.playPauseButton = Button("PlayPause");
			control.bpm = 60;
			control.blitzKraft = 5;
			control.wasserschaden = 50;
			StandInPlayer.Frames(30);

			// Half a beat at 60 a minute; the fibres contract to 80 % with this much water damage.
			MegaMorph[] gewebe = control.gewebeInstantiator.instantiatedObject.GetComponentsInChildren<MegaMorph>();
			float contraction = gewebe[0].GetPercent(0);
			Assert.InRange(contraction, 1f, 80f);
			Assert.Equal(contraction, gewebe[1].GetPercent(0));
			Assert.Equal(5, blitzer.numSimultanousSpawns);
			Assert.True(control.playPauseButton.isActive);
			RunUntil(() => DrawnMesh().triangles.Length > 0, 10);
			Assert.Equal(0, DrawnMesh().triangles.Length / 6 % 5);

			// Paused: the beat and the sparks stand still, after those at their end are gone.
			control.playPauseButton.Execute();
			Assert.True(blitzer.doPause);
			StandInPlayer.Frame();
			int sparks = DrawnMesh().triangles.Length;
			StandInPlayer.Frames(20);
			Assert.Equal(contraction, gewebe[0].GetPercent(0), 4);
			Assert.Equal(sparks, DrawnMesh().triangles.Length);
			control.playPauseButton.Execute();
			StandInPlayer.Frames(5);
			Assert.False(blitzer.doPause);
			Assert.NotEqual(contraction, gewebe[0].GetPercent(0));

			// Leaving the scene takes the sparks' mesh with it.
			UnityEngine.Object.Destroy(control.gameObject);
			StandInPlayer.Frames(2);
			Assert.Null(GameObject.Find("Billboard Mesh"));
		}
		finally
		{
			Application.dataPath = dataPath;
		}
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
