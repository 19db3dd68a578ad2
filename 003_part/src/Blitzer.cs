/*
 * Spawns short-lived particles at random points on another object's mesh surface and draws them as
 * billboards through a ParticleBillboards component. Start loads a table of precomputed triangle
 * and barycentric sample points and fills a fixed particle pool. Each frame MyUpdate advances a
 * pausable clock and spawns after a random delay. It rebuilds every live particle's world position
 * from the mesh's current vertices, so particles follow a moving or deforming mesh. It then passes
 * each particle to ParticleBillboards between StartBillboardsFast and EndBillboardsFast and
 * removes expired ones; live particles always occupy the first numParticles pool slots.
 */
using UnityEngine;

[System.Serializable]
public class Blitzer : MonoBehaviour
{
	/// <summary>
	/// Four corner UVs for a single texture tile; billboardIndex 0 selects exactly these entries.
	/// </summary>
	private Vector2[] uVTemplate = new Vector2[4] {
		new Vector2(0, 1),
		new Vector2(1, 1),
		new Vector2(1, 0),
		new Vector2(0, 0)
	};
	
	public string FilenameBinary = "Precalc/test";
	
	public bool runInLateUpdate = false;
		
	public Camera myCamera;

	public GameObject mainGameObject;
	public string mainGameObjectName = string.Empty;
	private Transform xform;
	private Mesh mainMesh;
	private Vector3[] vertices;
	private int[] triangles;

	public int numSimultanousSpawns = 1;
	public float lifeTime = 0.05f;
	public bool doSpawn = true;
	public float maxSpawnDelay = 0.05f;
	public float minSpawnDelay = 0.05f;
	public GameObject billboardObject;
	public float billboardWidth = 0.05f;
	public float billboardHeight = 0.05f;
	public float billboardRotCenterX = 0.025f;
	public float billboardRotCenterY = 0.025f;
	public float zBias = -0.02f;

	public bool doPause = false;
	public bool doStop = false;

	/// <summary>
	/// Spawn and death times are measured on this clock, which advances only while neither doPause
	/// nor doStop is set, so paused particles neither expire nor get replaced.
	/// </summary>
	float pausableTime;
	float pausableTimeOld;
	float timeDeltaTime;
	
	private ParticleBillboards particleBillboards;
	
	public int maxNumParticles = 5000;
	int numParticles;
	private ParticleStateX_BLI[] particles;
	
	/// <summary>
	/// Starts at 0, so particles spawn on the first frame with a mesh.
	/// </summary>
	private float nextSpawnTime;

	private int i;
	private int j;
	private int idx;

	private int[] precalculatedFlashTriIndices;
	private float[] precalculatedFlashBaryU;
	private float[] precalculatedFlashBaryV;

	private ParticleStateX_BLI particle;
	private Vector3 vZBias;

	private int pIdx;
	private Matrix4x4 matWorld;
	private ParticleStateX_BLI tmpParticle;
	
	public void Start()
	{
		LoadRandomAttractors();
		
		particles = new ParticleStateX_BLI[maxNumParticles];
		// The whole pool is allocated here and reused, so spawning and killing never allocate.
		for(i = (maxNumParticles-1); i >= 0; --i) {
			ParticleStateX_BLI particle = new ParticleStateX_BLI();
			
			Billboard billboard = new Billboard();
			
			billboard.angleIdx = 0;
			billboard.billboardIndex = 0;
			billboard.width = billboardWidth;
			billboard.height = billboardHeight;
			billboard.rotCenterX = billboardRotCenterX;
			billboard.rotCenterY = billboardRotCenterY;

			particle.billboard = billboard;
			
			particles[i] = particle;
		}
		

		if (!billboardObject) Debug.LogError("BillboardObject not set!");

		particleBillboards = (ParticleBillboards)billboardObject.GetComponent(typeof(ParticleBillboards));
		if (!particleBillboards) Debug.LogError("ParticleBillboards not found!");

		
		pausableTime = 0;
		timeDeltaTime = 0;
		
		numParticles = 0;
		
	}
	
	public void Play()
	{
		doPause = false;
	}
	
	public void Pause()
	{
		doPause = true;
	}

	public void Update()
	{
		if(runInLateUpdate == false)
			MyUpdate();
	}

	public void LateUpdate()
	{
		if(runInLateUpdate == true)
			MyUpdate();
	}
	
	public void MyUpdate()
	{
		if (mainGameObject == null && mainGameObjectName != string.Empty)
			mainGameObject = GameObject.Find(mainGameObjectName);

		if (mainGameObject == null)
			return;

		pausableTimeOld = pausableTime;
		
		if (doPause == false && doStop == false)
			pausableTime += Time.deltaTime;
		
		// Stays 0 while paused or stopped.
		timeDeltaTime = pausableTime - pausableTimeOld;
		
		if(pausableTime >= nextSpawnTime) {
			
			if(doSpawn == true) {
				
				for(i=(numSimultanousSpawns-1); i >= 0; --i) 
					SpawnOneParticle();
				
			}
			
			// The next delay is rescheduled even when doSpawn is false, so re-enabling spawning
			// keeps the same cadence.
			nextSpawnTime = pausableTime + Random.Range(minSpawnDelay, maxSpawnDelay);
		}
		
		if(myCamera == null) {
			GameObject coreCamera = null;
			coreCamera = GameObject.Find("CoreCamera");

			if(coreCamera != null)
				myCamera = coreCamera.GetComponent<Camera>();
			
			if(myCamera == null)
				Debug.LogError("coreCamera(Clone) not found!");
		}
		
		xform = mainGameObject.transform;
		
		// For an unscaled camera the rotation part of worldToLocal is orthonormal, so its
		// transpose is the inverse and MultiplyVector maps camera-space directions to world
		// directions.
		matWorld = myCamera.transform.worldToLocalMatrix;
		matWorld = matWorld.transpose;
		
		// Offset along the camera's local z; a negative zBias points back toward the viewer.
		vZBias = matWorld.MultiplyVector(new Vector3(0,0,zBias));
		
		// Vertices and triangles are reread every frame so runtime mesh changes are tracked.
		mainMesh = ((MeshFilter)mainGameObject.GetComponent(typeof(MeshFilter))).sharedMesh;
		vertices = mainMesh.vertices;
		triangles = mainMesh.triangles;
		
		particleBillboards.StartBillboardsFast(billboardWidth, billboardHeight, billboardRotCenterX, billboardRotCenterY);
		
		// Runs backward because KillParticle swaps the last live particle into slot i, and that
		// particle has already been drawn this frame.
		for(i = (numParticles-1); i >= 0; i--) {
			particle = particles[i];
		
			idx = particle.triangleIdx;
			// Barycentric blend, e.g. bary (0.2, 0.3) gives weights 0.2, 0.3 and 0.5 on the
			// triangle's three vertices.
			particle.billboard.pos = 
				xform.TransformPoint(
				  particle.bary.x * vertices[triangles[idx]] 
				+ particle.bary.y * vertices[triangles[idx+1]]
				+ (1.0f-particle.bary.x-particle.bary.y) * vertices[triangles[idx+2]] )
				+ vZBias;
			
			particleBillboards.AddBillboardFast(particle.billboard, uVTemplate);

			// An expiring particle is still drawn on its final frame.
			if (pausableTime >= particle.lifeTime)
				KillParticle(i);
			
		}
		
		particleBillboards.EndBillboardsFast();
		
		
	}
	
	public void SpawnOneParticle()
	{
		// Refuses once the count plus one reaches maxNumParticles, so at most maxNumParticles-1
		// particles are live.
		if(numParticles+1 >= maxNumParticles)
			return;
		
		particle = particles[numParticles];
		
		idx = Random.Range(0,precalculatedFlashTriIndices.Length);
	
		// Triangle number times three is the offset of its first index; sample triangle 5 reads
		// triangles[15..17].
		particle.triangleIdx = precalculatedFlashTriIndices[idx]*3;
		particle.bary.x = precalculatedFlashBaryU[idx];
		particle.bary.y = precalculatedFlashBaryV[idx];
		// Stored as an absolute death time on the pausable clock, not a duration.
		particle.lifeTime = pausableTime + lifeTime;
		particle.elapsedTime = 0;
		

		
		numParticles++;
	}
	
	public void KillParticle(int idx)
	{
		// Swap-with-last removal keeps live particles contiguous but does not preserve their
		// order.
		if (numParticles > 1) {
			tmpParticle = particles[idx];
			particles[idx] = particles[numParticles-1];
			particles[numParticles-1] = tmpParticle;
		}
		numParticles--;
	}
	
	/// <summary>
	/// Expects an Int32 count, then count Int32 triangle numbers, then count Single U weights, then
	/// count Single V weights.
	/// </summary>
	public void LoadRandomAttractors()
	{
		TextAsset asset = Resources.Load(FilenameBinary) as TextAsset;
		System.IO.Stream s = new System.IO.MemoryStream(asset.bytes);
		System.IO.BinaryReader stream = new System.IO.BinaryReader(s);
		
		int num = stream.ReadInt32();
		
		precalculatedFlashTriIndices = new int[num];
		precalculatedFlashBaryU = new float[num];
		precalculatedFlashBaryV = new float[num];

		for (i = 0; i < num; ++i)
			precalculatedFlashTriIndices[i] = stream.ReadInt32();

		for (i = 0; i < num; ++i)
			precalculatedFlashBaryU[i] = stream.ReadSingle();

		for (i = 0; i < num; ++i) 
			precalculatedFlashBaryV[i] = stream.ReadSingle();


		stream.Close();
		s.Close();

	}
	
	/// <summary>
	/// Applies from the next spawn event onward.
	/// </summary>
	public void SetNumSimultanousSpawns(int num)
	{
		numSimultanousSpawns = num;
	}
};
