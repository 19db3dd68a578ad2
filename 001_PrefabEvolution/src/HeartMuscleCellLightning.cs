/*
 * Spawns short-lived particles at precalculated points on a mesh's surface and hands them to a
 * ParticleBillboards component as camera-facing billboards each frame. Start loads the triangle
 * numbers and barycentric weights from a binary resource and preallocates a fixed particle pool;
 * MyUpdate must not run before that. Each frame MyUpdate advances a pausable clock and spawns a
 * batch whenever the next spawn time is reached. It then rebuilds every live particle's world
 * position from the mesh's current vertices and drops expired particles by swapping them out of
 * the live range at the front of the pool.
 */
using UnityEngine;
using System.IO;

public class HeartMuscleCellLightning : MonoBehaviour
{
    public string FilenameBinary = "Precalc/test";
	/// <summary>
	/// Duration in pausable-clock seconds; SpawnOneParticle adds it to the current clock to get
	/// each particle's absolute expiry time.
	/// </summary>
	public float lifeTime = 0.05f;
	public bool doSpawn = true;
	/// <summary>
	/// The gap to the next spawn batch is drawn with Random.Range(minSpawnDelay, maxSpawnDelay), so
	/// equal values of 0.05 give a fixed 0.05 s interval.
	/// </summary>
	public float maxSpawnDelay = 0.05f;
	public float minSpawnDelay = 0.05f;
	
	public float billboardWidth = 0.05f;
	public float billboardHeight = 0.05f;
	public float billboardRotCenterX = 0.025f;
	public float billboardRotCenterY = 0.025f;
	/// <summary>
	/// Offset along the camera's local z axis, turned into a world vector in MyUpdate; for an
	/// unscaled camera, negative values move billboards toward it.
	/// </summary>
	public float zBias = -0.02f;
	
	public bool runInLateUpdate = false;			// if you want it in late update, you should set the execution order correctly to 0 or bigger (e.g. 1)
	
	public bool overrideRenderQueue = false;
	public int renderQueue = 0;
	
	public Camera myCamera;
	public GameObject mainGameObject;
	private Transform xform;

    private Mesh mainMesh;
    private Vector3[] vertices;
    private int[] triangles;
    /// <summary>
    /// Corner UVs passed unchanged with every billboard.
    /// </summary>
    Vector2[] uVTemplate = new Vector2[] {	
    new Vector2(0, 1),
    new Vector2(1, 1),
    new Vector2(1, 0),
    new Vector2(0, 0) };

	/// <summary>
	/// Pool size; SpawnOneParticle refuses when numParticles + 1 reaches it, so at most
	/// maxNumParticles - 1 particles are live.
	/// </summary>
	public int maxNumParticles = 5000;
	/// <summary>
	/// Particles created per spawn batch; the controller sets it to lightningStrength * 1000.
	/// </summary>
	public int numSimultanousSpawns;
	
	public GameObject billboardObject;
	
	public bool doPause = false;
	public bool doStop = false;
	
	/// <summary>
	/// Clock that advances only while not paused or stopped, so spawning and expiry both freeze
	/// during a pause; timeDeltaTime is its per-frame advance.
	/// </summary>
	private float pausableTime = 0;
	private float pausableTimeOld = 0;
	private float timeDeltaTime = 0;
	
	private ParticleBillboards particleBillboards;
	
	/// <summary>
	/// Live particles occupy particles[0] to particles[numParticles - 1].
	/// </summary>
	private int numParticles = 0;
	private ParticleStateX_BLI[] particles;

	private float nextSpawnTime = 0;
	
	private int i;
	private int j;
	private int idx;
	
	/// <summary>
	/// Three parallel arrays of one length; entry k gives a triangle number and the first two
	/// barycentric weights of one spawn point.
	/// </summary>
	int[] precalculatedFlashTriIndices;
	float[] precalculatedFlashBaryU;
	float[] precalculatedFlashBaryV;
	
	ParticleStateX_BLI particle;
	Vector3 vZBias;
	
	int pIdx;
	Matrix4x4 matWorld;
	
	//--------------------------------------
	//          Start & Update
	//--------------------------------------
	public void Start(){
		
		// Must run first, because spawning indexes the arrays it fills.
		LoadRandomAttractors();
		
		particles = new ParticleStateX_BLI[maxNumParticles];
		// Every particle and billboard is allocated once here; spawning reuses these objects.
		for (i = maxNumParticles - 1; i >= 0; --i)
		{
			ParticleStateX_BLI newParticle = new ParticleStateX_BLI();
			
			Billboard newBillboard = new Billboard();
			newBillboard.angleIdx = 0;
			newBillboard.billboardIndex = 0;
			newBillboard.width = billboardWidth;
			newBillboard.height = billboardHeight;
			newBillboard.rotCenterX = billboardRotCenterX;
			newBillboard.rotCenterY = billboardRotCenterY;
			
			newParticle.billboard = newBillboard;
			particles[i] = newParticle;
		}
		
		
		if (!billboardObject){
			Debug.LogError("BillboardObject not set!");
		}
		
		particleBillboards = billboardObject.GetComponent<ParticleBillboards>();
		if (!particleBillboards){
			Debug.LogError("ParticleBillboards not found!");
		}
		
		pausableTime = 0;		
		timeDeltaTime = 0;				
		
		numParticles = 0;		
	}
	
	
	public void Update(){
		if (runInLateUpdate == false)
			MyUpdate();
	}
	
	public void LateUpdate(){
		if (runInLateUpdate == true)
			MyUpdate();
	}
	
	
	public void MyUpdate(){
		particleBillboards.overrideRenderQueue = overrideRenderQueue;
		particleBillboards.renderQueue = renderQueue;
				
		pausableTimeOld = pausableTime;
		// When any of the three flags is set, pausableTime stays put and timeDeltaTime becomes 0.
		if (doPause == false && doStop == false && isPaused == false){				
			pausableTime += Time.deltaTime;
		}		
		timeDeltaTime = pausableTime - pausableTimeOld;
		
		// One batch per reached spawn time; the next time is rescheduled even when doSpawn is
		// false, e.g. clock 1.00 with both delays 0.05 gives 1.05.
		if (pausableTime >= nextSpawnTime){
			if (doSpawn){
				for (i = numSimultanousSpawns - 1; i >= 0; --i){
					SpawnOneParticle();
				}
			}
			nextSpawnTime = pausableTime + Random.Range(minSpawnDelay, maxSpawnDelay);
		}		
		
		if (myCamera == null){
			myCamera = CoreCamera.instance.camera;			
			if (myCamera == null){
				Debug.LogError("coreCamera not found!");
			}
		}
		
		xform = mainGameObject.transform;
		
		// The transpose of worldToLocalMatrix maps a camera-space direction into world space when
		// the camera has no scale.
		matWorld = myCamera.transform.worldToLocalMatrix.transpose;
		vZBias = matWorld.MultiplyVector(new Vector3(0, 0, zBias));
		
		// get the mesh data		
		mainMesh = mainGameObject.GetComponent<MeshFilter>().sharedMesh;
        vertices = mainMesh.vertices;
        triangles = mainMesh.triangles;

        // Starts a new billboard batch, which then receives one billboard per live particle.
        particleBillboards.StartBillboardsFast(billboardWidth, billboardHeight, billboardRotCenterX, billboardRotCenterY);
		
        // Iterating backwards keeps KillParticle safe: the particle it swaps into slot i comes
        // from the end, which this loop has already visited.
        for (i = numParticles - 1; i >= 0; --i)
        {
            particle = particles[i];

            idx = particle.triangleIdx;
            // Barycentric blend with weights u, v and 1 - u - v over the triangle's three corners,
            // e.g. u 0.2 and v 0.3 give the third corner 0.5; the result moves into world space
            // and then gets the z offset.
            particle.billboard.pos = xform.TransformPoint(
                particle.bary.x * vertices[triangles[idx]] +
                particle.bary.y * vertices[triangles[idx + 1]] +
                (1f - particle.bary.x - particle.bary.y) * vertices[triangles[idx + 2]]) +
                vZBias;

			particleBillboards.AddBillboardFast (particle.billboard, uVTemplate);

            // An expired particle is still drawn this frame before it is removed.
            if (pausableTime >= particle.lifeTime)
            {
                KillParticle(i);
			}
		}
	}
	
	public void SpawnOneParticle(){
        if (numParticles + 1 >= maxNumParticles){
            return;
        }
        particle = particles[numParticles];
		
		idx = Random.Range (0, precalculatedFlashTriIndices.Length);
		// Triangle number times three gives the offset of its first corner in the triangles array.
		particle.triangleIdx = precalculatedFlashTriIndices[idx] * 3;

        particle.bary.x = precalculatedFlashBaryU[idx];
        particle.bary.y = precalculatedFlashBaryV[idx];
		particle.lifeTime = pausableTime + lifeTime;
        particle.elapsedTime = 0;

        ++numParticles;
    }

    ParticleStateX_BLI tmpParticle;
    /// <summary>
    /// Swaps the target with the last live particle, so removal is constant time but particle order
    /// is not kept.
    /// </summary>
    public void KillParticle(int idx)
    {
        if(numParticles > 1)
        {
            // swap target particle with last valid one
            tmpParticle = particles[idx];
            particles[idx] = particles[numParticles - 1];
            particles[numParticles - 1] = tmpParticle;
        }

        --numParticles;
    }

	bool isPaused;
	
	
	/// <summary>
	/// Expected layout: an Int32 count N, then N Int32 triangle numbers, N floats for U and N
	/// floats for V, all little-endian as BinaryReader reads them.
	/// </summary>
	public void LoadRandomAttractors(){
		
		//----------------  random attractors    ---------------------
		TextAsset asset = Resources.Load(FilenameBinary) as TextAsset;
		Stream s = new MemoryStream(asset.bytes);
		
		BinaryReader br = new BinaryReader(s);
		
		int numData = br.ReadInt32();
		precalculatedFlashTriIndices = new int[numData];
		precalculatedFlashBaryU = new float[numData];
		precalculatedFlashBaryV = new float[numData];
		for (i = 0; i < numData; ++i)
		{
			precalculatedFlashTriIndices[i] = br.ReadInt32();
		}
		for (i = 0; i < numData; ++i)
		{
			precalculatedFlashBaryU[i] = br.ReadSingle();
		}
		for (i = 0; i < numData; ++i)
		{
			precalculatedFlashBaryV[i] = br.ReadSingle();
		}
		
		br.Close();
		s.Close();
	}
	
	public void SetNumSimultanousSpawns(int num){
		numSimultanousSpawns = num;
	}
}
