/*
 * Animates DNA transcription. SetState switches between reset, unwinding and RNA production,
 * creating or destroying the instanced DNA halves and free bases, and Update places them along
 * splines each frame. Init records the main spline's child nodes. It then either plays an intro
 * camera transition, whose callback starts unwinding, or jumps straight into production;
 * FinishIntro skips ahead to production. While unwinding, transPercent climbs to 1 and then
 * switches the state to production. In production, productionPercent cycles from 0 to 1: it moves
 * the polymerase, opens the strands near it, pulls free bases in, and swaps two RNA instances
 * between building and flying out at each wrap.
 */
using UnityEngine;
using System.Collections.Generic;

public class CS_DNAControl:CoreSceneController,CS_IStateControl
{
	public enum DNAState
	{
		RESET,ENTWIRREN,RNA_PRODUCTION
	}
	public CS_ChromosomeControl chromosomeControl;

	public GameObject dnaPartLeft1;
	public GameObject dnaPartRight1;
	public GameObject dnaPartLeft2;
	public GameObject dnaPartRight2;
	private bool showDNA;

	public int partCount=100;
	
	private GameObject[] dnaPartsLeft;
	private GameObject[] dnaPartsRight;
	
	/// <summary>
	/// Progress from 0 to 1 of blending the main spline's nodes from their recorded start positions
	/// through the two between splines to the end spline; Update eases it with Transition.Calc
	/// before use.
	/// </summary>
	public float transPercent;

	private bool unflate;

	public GameObject freeBase1;
	public GameObject freeBase2;

	public GameObject polymerasis; //enzyme
	public Transform polymerasisAttractor;
	
	private bool rnaProduction;
	
	public int freeBasesCount = 100;
	
	public Spline spline;
	private float partSize = 10;
	public float spinningStrength = 10;
	private float partScale = 0.02f;

	public GameObject vitamineC;

	/// <summary>
	/// Start positions recorded in Init. Update indexes the between and end node lists with the
	/// same index, so each of those splines needs at least as many children as the main spline.
	/// </summary>
	private List<Vector3> startChildNotePositions = new List<Vector3>();

	private List<Transform> startChildNotes = new List<Transform>();
	private List<Transform> betweenChildNotes = new List<Transform>();
	private List<Transform> between2ChildNotes = new List<Transform>();
	private List<Transform> endChildNotes = new List<Transform>();
	
	/// <summary>
	/// Polymerase position along the spline, from 0 to 1. At 1 it wraps by subtracting 1, so any
	/// overshoot carries into the next cycle.
	/// </summary>
	public float productionPercent;

	public Transform polymerasisStart;
	public Transform polymerasisEnd;

	public float speed = 1;

	public Spline betweenSpline1;
	public Spline betweenSpline2;
	public Spline endSpline;
	public Spline flyOutSpline;

	/// <summary>
	/// Half-width, in spline percent, of the opened region around the polymerase. splitDistance is
	/// how far the halves are pushed at its centre, and it also scales the polymerase in Init
	/// (×1.8).
	/// </summary>
	public float splitLength = 0.05f;
	public float splitDistance = 0.15f;
	
	public RNAControl rnaPrefab;
	
	private RNAControl rnaInstance1;
	private RNAControl rnaInstance2;
	
	/// <summary>
	/// Clears the flags first, so every state starts with no unwinding, no production, transPercent
	/// 0 and the polymerase hidden. Because unflate is cleared here, the call Update makes when
	/// unwinding finishes does not start unwinding again. It ends by calling Update so objects are
	/// placed in the same frame.
	/// </summary>
	public new void SetState(DNAState state)
	{
		rnaProduction = false;
		unflate = false;
		transPercent = 0;
		polymerasis.SetActive(false);
		
		switch(state)
		{
			case DNAState.RESET:
				KillRNAInstances();
				KillDNA();
				productionPercent = 0;
				unspinningTime = 0;
				break;
			case DNAState.ENTWIRREN:
				KillRNAInstances();
				CreateDNA();
				unflate = true;
				productionPercent = 0;
				unspinningTime = 0;
				polymerasis.SetActive(true);
				break;
			case DNAState.RNA_PRODUCTION:
				transPercent = 1;
				CreateDNA();
				CreateRNAInstances();
				// this.state still holds the previous state here, so calling RNA_PRODUCTION again
				// (as FinishIntro does after Init) keeps the current cycle position.
				if(this.state != state)
				{
					productionPercent = 0;
				}
				rnaProduction = true;
				polymerasis.SetActive(true);
				unspinningTime = 0;
				break;
		}
		
		this.state = state;
		
		Update ();
	}
	
	public GameObject freeBase;
	public Transform freeBaseContainer;
	
	public Transform dnaBaseContainer;
	
	private GameObject[] freeBaseParts = new GameObject[0];
	
	private float extraOffset=0.001f;
	
	private float unspinningTime;

	//ui stuff
	public GameObject cellCoreInside;

	public CoreCameraTransitionInstance transZoomToVitC;
	public CoreCameraTransitionInstance transTopView;
	public CoreCameraTransitionInstance transOverlook;
	public CoreCameraTransitionInstance transQuickOverlook;
	public CoreCameraTransitionInstance transPolymeraseCloseUp;
	public CoreCameraTransitionInstance transVitCCloseUp;
	public CoreCameraTransitionInstance transFreeBaseCloseUp;
	
	public CoreUIEventButton[] eventButtons;

	private int view = 0;

	private DNAState state;

	private bool intro;
	private bool isActive;
	
	/// <summary>
	/// Each known event plays a camera transition, highlights the matching button and stores the
	/// view index that SwitchView advances from; unknown names are ignored.
	/// </summary>
	public override void TriggerEvent (string eventName)
	{
		switch(eventName)
		{
			case "CS_dna_overlook":
				transQuickOverlook.Play();
				SetActiveButton(0);
				view = 0;
				break;
			case "CS_dna_vitC":
				transVitCCloseUp.Play();
				SetActiveButton(1);
				view = 1;
				break;
			case "CS_dna_polymerase":
				transPolymeraseCloseUp.Play();
				SetActiveButton(2);
				view = 2;
				break;
			case "CS_dna_freeBase":
				transFreeBaseCloseUp.Play();
				SetActiveButton(3);
				view = 3;
				break;
		}	
	}
	
	/// <summary>
	/// Cycles 0→1→2→3→0 by triggering the event for the next view.
	/// </summary>
	public void SwitchView()
	{
		switch(view)
		{
			case 0:
				
				TriggerEvent("CS_dna_vitC");
				break;
			case 1:
				TriggerEvent("CS_dna_polymerase");
				break;
			case 2:
				TriggerEvent("CS_dna_freeBase");
				break;
			case 3:
				TriggerEvent("CS_dna_overlook");
				break;
		}
	}

	private void SetActiveButton(int index)
	{
		for(int a=0;a<eventButtons.Length;a++)
		{
			eventButtons[a].isActive = a == index;
		}
	}
	
	public void ShowButtons(bool show)
	{
		for(int a=0;a<eventButtons.Length;a++)
		{
			eventButtons[a].hidden = !show;
		}
	}

	/// <summary>
	/// SetState(RESET) has already removed the RNA and DNA, so the repeated calls find null
	/// instances and a cleared showDNA flag and do nothing. The rest hides the scene and turns fog
	/// off.
	/// </summary>
	public void Reset()
	{
		SetState(DNAState.RESET);

		KillRNAInstances();
		KillDNA();

		betweenSpline1.gameObject.SetActive(false);
		betweenSpline2.gameObject.SetActive(false);
		endSpline.gameObject.SetActive(false);
		spline.gameObject.SetActive(false);
		vitamineC.SetActive(false);
		polymerasis.SetActive(false);
		isActive = false;
		cellCoreInside.SetActive(false);
		freeBase.SetActive(false);
		flyOutSpline.gameObject.SetActive(false);
		ShowButtons(false);
		
		RenderSettings.fog = false;
	}

	/// <summary>
	/// The node lists are cleared before refilling, so repeated calls don't duplicate entries. With
	/// the intro, isActive stays false, so Update moves nothing until the transition callback runs.
	/// Without it, unspinningTime is set to 1 so the helix starts fully unspun.
	/// </summary>
	public void Init(bool withIntro)
	{	
		view = 0;
		SetActiveButton(0);
		
		MicronutrientSlider.instance.hidden = true;

		this.intro = withIntro;
		startChildNotes.Clear ();
		startChildNotePositions.Clear ();
		betweenChildNotes.Clear ();
		between2ChildNotes.Clear ();
		endChildNotes.Clear ();
		foreach(Transform t in spline.transform)
		{
			startChildNotes.Add(t);
			startChildNotePositions.Add(t.position);
		}
		
		foreach(Transform t in betweenSpline1.transform)
		{
			betweenChildNotes.Add(t);
		}
		foreach(Transform t in betweenSpline2.transform)
		{
			between2ChildNotes.Add(t);
		}
		foreach(Transform t in endSpline.transform)
		{
			endChildNotes.Add(t);
		}

		polymerasis.transform.localScale = Vector3.one*splitDistance*1.8f;

		// Default of 0.05; Update overwrites it with 0.05 times the slider value.
		speed = 50*0.001f;
		CoreUISpeedSlider.instance.Reset();

		if(withIntro)
		{
			isActive = false;
			transZoomToVitC.Play();
			transZoomToVitC.coreCameraTransition.callBackActionWhenFinished = TransZoomToVitCCallBack;
			chromosomeControl.ShowButtons(false);
		}
		else
		{
			ActivateObjects();
			SetState(DNAState.RNA_PRODUCTION);
			transOverlook.Apply();
			ShowButtons(true);
			CoreUISpeedSlider.instance.hidden = false;
			
			SetFog(1);
			unspinningTime = 1;
		}
	}

	private void ActivateObjects()
	{
		cellCoreInside.SetActive(true);
		betweenSpline1.gameObject.SetActive(true);
		betweenSpline2.gameObject.SetActive(true);
		endSpline.gameObject.SetActive(true);
		spline.gameObject.SetActive(true);
		vitamineC.SetActive(true);
		polymerasis.SetActive(true);
		isActive = true;
		freeBase.SetActive(true);
		flyOutSpline.gameObject.SetActive(true);
	}

	/// <summary>
	/// Runs when the zoom transition ends, or directly from FinishIntro. It clears intro so Update
	/// starts animating, and enters unwinding.
	/// </summary>
	private void TransZoomToVitCCallBack()
	{
		chromosomeControl.Reset();
		ActivateObjects();
		intro = false;
		SetState(DNAState.ENTWIRREN);
		transTopView.Apply();
		transOverlook.Play();

		SetFog(1);
	}

	/// <summary>
	/// percent 0 puts both fog distances at 250; percent 1 gives 43 to 99. For example, 0.5 gives a
	/// start of 146.5 and an end of 174.5.
	/// </summary>
	public void SetFog(float percent)
	{
		RenderSettings.fog = true;
		RenderSettings.fogMode = FogMode.Linear;
		RenderSettings.fogColor = Color.black;
		RenderSettings.fogStartDistance = Mathf.Lerp(250, 43, percent);
		RenderSettings.fogEndDistance = Mathf.Lerp(250, 99, percent);
	}

	/// <summary>
	/// Returns rnaInstance1 when it is in FLY_OUT, otherwise rnaInstance2. Both instances exist
	/// only after RNA_PRODUCTION has been entered.
	/// </summary>
	public RNAControl currentlyFlyingRNA
	{
		get
		{
			if(rnaInstance1.state == RNAControl.RNAState.FLY_OUT)
			{
				return rnaInstance1;
			}
			else
			{
				return rnaInstance2;
			}
		}
	}

	/// <summary>
	/// If the intro transition is still running, it is removed and its callback run at once, then
	/// the overview camera is snapped into place. Production then starts, skipping the unwinding.
	/// </summary>
	public void FinishIntro()
	{
		if(intro && transZoomToVitC.isPlaying)
		{
			transZoomToVitC.Remove();
			TransZoomToVitCCallBack();
			transOverlook.Apply();
		}
		else if(transOverlook.isPlaying)
		{
			transOverlook.Apply();
		}
		
		SetState(DNAState.RNA_PRODUCTION);
		SetFog(1);
		CoreUISpeedSlider.instance.hidden = false;
		
		CoreUISpeedSlider.instance.Reset();
		
		ShowButtons(true);
		
		unspinningTime = 1;
	}

	/// <summary>
	/// Keeps visible only the RNA instance that is not in BUILD, i.e. the one flying out.
	/// </summary>
	public void RemoveAllExceptRNA()
	{
		KillDNA();
		
		betweenSpline1.gameObject.SetActive(false);
		betweenSpline2.gameObject.SetActive(false);
		endSpline.gameObject.SetActive(false);
		spline.gameObject.SetActive(false);
		vitamineC.SetActive(false);
		polymerasis.SetActive(false);
		freeBase.SetActive(false);
		
		if(rnaInstance1.state == RNAControl.RNAState.BUILD)
		{
			rnaInstance1.gameObject.SetActive(false);
		}
		else
		{
			rnaInstance2.gameObject.SetActive(false);	
		}
	}

	/// <summary>
	/// Guarded by showDNA, so repeated calls are harmless. The loop uses partCount, so partCount
	/// must not change between CreateDNA and KillDNA.
	/// </summary>
	private void KillDNA()
	{
		if(showDNA)
		{
			showDNA = false;
			for(int a=0;a<partCount;a++)
			{
				DestroyImmediate(dnaPartsLeft[a]);
				DestroyImmediate(dnaPartsRight[a]);
			}
			for(int a=0;a<freeBaseParts.Length;a++)
			{
				DestroyImmediate(freeBaseParts[a]);
			}
			
			dnaPartsLeft = new GameObject[0];
			dnaPartsRight = new GameObject[0];
			freeBaseParts = new GameObject[0];
		}
	}

	/// <summary>
	/// One random value per index picks the variant for both halves, so left1 always pairs with
	/// right1 and left2 with right2. Free bases alternate between the two prefabs by even or odd
	/// index and get a random rotation.
	/// </summary>
	private void CreateDNA()
	{
		if(!showDNA)
		{
			showDNA = true;
			dnaPartsLeft = new GameObject[partCount];
			dnaPartsRight = new GameObject[partCount];
			for(int a=0;a<partCount;a++)
			{
				float b = Random.value;
				dnaPartsLeft[a] = Instantiate(b<0.5f?dnaPartLeft1:dnaPartLeft2) as GameObject;
				dnaPartsRight[a] = Instantiate(b<0.5f?dnaPartRight1:dnaPartRight2) as GameObject;
				
				
				dnaPartsLeft[a].transform.parent = dnaBaseContainer;
				dnaPartsRight[a].transform.parent = dnaBaseContainer;
			}
			
			freeBaseParts = new GameObject[freeBasesCount];
			
			for(int a=0;a<freeBasesCount;a++)
			{
				freeBaseParts[a] = Instantiate(a%2==0?freeBase1:freeBase2,GetFreeBasePosition(),
				                               Quaternion.Euler(new Vector3(Random.value,Random.value,Random.value)*360)) as GameObject;
				freeBaseParts[a].transform.parent = freeBaseContainer;

			}
		}
	}

	private void KillRNAInstances()
	{
		if(rnaInstance1!=null)
		{
			rnaInstance1.Kill();
			rnaInstance1 = null;
		}

		if(rnaInstance2!=null)
		{
			rnaInstance2.Kill();
			rnaInstance2 = null;
		}
	}

	/// <summary>
	/// One instance starts in BUILD and the other starts hidden in FLY_OUT; Update swaps their
	/// states and shows both at each cycle wrap.
	/// </summary>
	private void CreateRNAInstances()
	{
		if(rnaInstance1 == null)
		{
			rnaInstance1 = Instantiate(rnaPrefab.gameObject).GetComponent<RNAControl>();
			rnaInstance1.transform.parent = transform;
			rnaInstance1.state = RNAControl.RNAState.BUILD;
			rnaInstance1.ribosome = polymerasis.transform;
			rnaInstance1.flyOutSpline = flyOutSpline;
		}

		if(rnaInstance2 == null)
		{
			rnaInstance2 = Instantiate(rnaPrefab.gameObject).GetComponent<RNAControl>();
			rnaInstance2.transform.parent = transform;
			rnaInstance2.state = RNAControl.RNAState.FLY_OUT;
			rnaInstance2.ribosome = polymerasis.transform;
			rnaInstance2.flyOutSpline = flyOutSpline;
			rnaInstance2.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// A random point on the end spline plus an offset of up to ±0.5 per axis, scaled by 1 plus
	/// four times a Transition.Calc of a random value.
	/// </summary>
	private Vector3 GetFreeBasePosition()
	{
		return endSpline.GetPositionOnSpline(Random.value) + new Vector3(Random.value-0.5f,Random.value-0.5f,Random.value-0.5f)*(1+Transition.Calc(2,0,Random.value)*4);
	}

	public void Update ()
	{
		if(CoreUISpeedSlider.instance!=null)
		{
			// The slider scales the cycle rate. At value 1, productionPercent grows by 0.05 per
			// second, so one cycle takes 20 seconds.
			speed = 50 * 0.001f * CoreUISpeedSlider.instance.value;
		}

		if(intro)
		{
			
		}
		else if(isActive)
		{
			// Free bases jitter in position and rotation every frame unless the application is
			// paused.
			for(int a=0;a<freeBaseParts.Length;a++)
			{
				GameObject part = freeBaseParts[a];
				if(!CoreBasePrefs.applicationPaused)
				{
					part.transform.position+=new Vector3(Random.value-0.5f,Random.value-0.5f,Random.value-0.5f)*0.01f;
					part.transform.eulerAngles+=new Vector3(Random.value-0.5f,Random.value-0.5f,Random.value-0.5f)*10;
				}
			}
			
			if(rnaProduction)
			{
				productionPercent+=Time.deltaTime * speed;
				if(productionPercent>=1)
				{
					// Subtracting 1, rather than zeroing, keeps the remainder. Both instances flip
					// state, so the finished RNA flies out while the other starts building.
					productionPercent-=1;
					
					rnaInstance1.state = rnaInstance1.state == RNAControl.RNAState.FLY_OUT?
						RNAControl.RNAState.BUILD : RNAControl.RNAState.FLY_OUT;
					rnaInstance2.state = rnaInstance2.state == RNAControl.RNAState.FLY_OUT? 
						RNAControl.RNAState.BUILD : RNAControl.RNAState.FLY_OUT;
					
					rnaInstance1.gameObject.SetActive(true);
					rnaInstance2.gameObject.SetActive(true);
				}
				rnaInstance1.productionPercent = productionPercent;
				rnaInstance2.productionPercent = productionPercent;

				// Bases are attracted only between 0.15 and 0.85. partSpeed is 4 at slider value
				// 1, but the ramps replace it: it rises from 0 to 1 over 0.15–0.2 and falls from 1
				// to 0 over 0.8–0.85. For example, 0.175 gives 0.5.
				if(productionPercent > 0.15f && productionPercent < 0.85f)
				{
					
					float partSpeed = 4*this.speed/(50*0.001f);
					if(productionPercent<0.2f)
					{
						partSpeed = (productionPercent-0.15f)/0.05f;
					}
					else if(productionPercent>0.8f)
					{
						partSpeed = 1-(productionPercent-0.8f)/0.05f;
					}
					
					for(int a=0;a<freeBaseParts.Length;a++)
					{
						GameObject part = freeBaseParts[a];
						float distance = Vector3.Distance(part.transform.position,polymerasisAttractor.position);
						if(distance<4)
						{
							// The step is deltaTime·partSpeed/distance, so nearer bases move
							// faster; capping it at distance stops a base from overshooting the
							// attractor.
							part.transform.position += (polymerasisAttractor.position-part.transform.position).normalized * Mathf.Min(distance,Time.deltaTime * partSpeed/distance);
						}
						// Within 0.2·speed/0.05 (0.2 at slider value 1), a base counts as absorbed
						// and respawns at a new random position.
						if(distance<(0.2f*this.speed/(50*0.001f)))
						{
							part.transform.position = GetFreeBasePosition();
						}
					}
				}
				
				// Follows the spline directly. The branches below blend in from, and back out to,
				// the idle spot midway between the start and end markers.
				polymerasis.transform.position = spline.GetPositionOnSplineWithOverflow(productionPercent);
				polymerasis.transform.rotation = spline.GetOrientationOnSpline(productionPercent);

				Vector3 splineOut = Vector3.Lerp(polymerasisStart.position, polymerasisEnd.position, 0.5f);
				
				if(productionPercent<0.2f)
				{
					// Both blends run on t = productionPercent/0.2. At t=1 the nested lerp lands
					// exactly on the spline position, and at t=0 it sits on splineOut.
					polymerasis.transform.position = Vector3.Lerp(Vector3.Lerp(splineOut, polymerasisStart.position, productionPercent/0.2f), 
					                                              polymerasis.transform.position, productionPercent/0.2f)+Vector3.up*1.5f*(1-Transition.Calc(8,1,productionPercent/0.2f));
				}
				if(productionPercent>0.8f)
				{
					// Maps 0.8–1 onto 0–1, so productionPercent 0.9 gives 0.5. The rotation also
					// eases back to the spline's starting orientation, ready for the wrap.
					float percent = (productionPercent-0.8f) / (1-0.8f);
					polymerasis.transform.position = 
						Vector3.Lerp(polymerasis.transform.position, Vector3.Lerp(polymerasisEnd.position, splineOut, percent), percent)
							+Vector3.up*1.5f*Transition.Calc(3,2,percent);
					
					
					polymerasis.transform.rotation = 
						Quaternion.Lerp(polymerasis.transform.rotation, spline.GetOrientationOnSpline(0), percent);
				}
				
				if(unspinningTime<1)
				{
					unspinningTime = Mathf.Min(1,unspinningTime+Time.deltaTime*0.3f);
				}
			}
			else
			{
				// Idle pose while not producing: midpoint between the markers, lifted by 1.5.
				polymerasis.transform.position = Vector3.Lerp(polymerasisStart.position, polymerasisEnd.position, 0.5f)+Vector3.up*1.5f;
				polymerasis.transform.rotation = spline.GetOrientationOnSpline(0);
			}
			
			if(showDNA)
			{
				if(unflate)
				{
					// Grows by 0.2 per second, so unwinding takes about 5 seconds; reaching
					// exactly 1 is guaranteed by Min.
					transPercent = Mathf.Min(1, transPercent+Time.deltaTime * 0.2f);
					if(transPercent==1)
					{
						SetState(DNAState.RNA_PRODUCTION);
						ShowButtons(true);
						CS_GlobalControl.HideSkipButton();
						CoreUISpeedSlider.instance.hidden = false;
						
						CoreUISpeedSlider.instance.Reset();
					}
				}
				// Three phases of the eased value: below 0.2 blends start→between1, 0.2–0.6
				// between1→between2, and the rest between2→end. For example, 0.4 is halfway from
				// between1 to between2.
				float percent = Transition.Calc(2,2,transPercent);
				
				float compressionLength = 0.2f;
				float compressionLength2 = 0.6f;
				for(int a=0;a<startChildNotes.Count;a++)
				{
					Vector3 basePosition = startChildNotePositions[a];
					DNATestSplineNodeMove move = startChildNotes[a].GetComponent<DNATestSplineNodeMove>();
					if(percent<compressionLength)
					{
						move.basePosition = Vector3.Lerp(basePosition,betweenChildNotes[a].position,percent/compressionLength);
					}
					else if(percent<compressionLength2)
					{
						move.basePosition = Vector3.Lerp(betweenChildNotes[a].position,between2ChildNotes[a].position, (percent-compressionLength)/(compressionLength2-compressionLength));
					}
					else
					{
						move.basePosition = Vector3.Lerp(between2ChildNotes[a].position,endChildNotes[a].position, (percent-compressionLength2)/(1-compressionLength2));
					}
				}
				
				spinningStrength=Mathf.Lerp(10,0,Transition.Calc(2,2,unspinningTime));
				// Equals 0.2, so part a sits at relativePercent 0.004·a; with 100 parts the last
				// is at 0.396.
				float spinningLength = partScale*partSize;
				
				for(int a=0;a<partCount;a++)
				{
					float relativePercent = spinningLength*partScale*a;
					float localSplitDistance = 0;
					
					// Only parts within splitLength of the polymerase open. For example, at
					// productionPercent 0.3 this is relativePercent 0.25–0.35, i.e. parts 63–87.
					// The opening ramps in over 0.15–0.2 and out over 0.8–0.85, and is zero
					// outside that range.
					if(relativePercent>productionPercent-splitLength && relativePercent<productionPercent+splitLength)
					{
						localSplitDistance = splitDistance*Transition.Calc(2,2,(productionPercent-relativePercent+splitLength)/(splitLength*2),2);
						if(productionPercent<0.15f)
						{
							localSplitDistance = 0;
						}
						else if(productionPercent<0.2f)
						{
							localSplitDistance*=Transition.Calc(5,1,(productionPercent-0.15f)/(0.2f-0.15f));
						}
						else if(productionPercent<0.8f)
						{
							 //nothing to change
						}
						else if(productionPercent<0.85f)
						{
							localSplitDistance*=(1-Transition.Calc(5,0,(productionPercent-0.8f)/(0.85f-0.8f)));
						}
						else
						{
							localSplitDistance = 0;
						}
					}
	
					// Keeps the halves slightly apart even when closed.
					localSplitDistance+=extraOffset;
					
					Vector3 position = spline.GetPositionOnSplineWithOverflow(relativePercent);

					Quaternion quaternion = spline.GetOrientationOnSpline(relativePercent);
					dnaPartsLeft[a].transform.rotation = quaternion;
					dnaPartsRight[a].transform.rotation = quaternion;
					// Twists part a by spinningStrength·a degrees about the spline direction. The
					// positions are overwritten just below, so only the resulting rotations are
					// kept.
					dnaPartsLeft[a].transform.RotateAround(dnaPartsLeft[a].transform.position,dnaPartsLeft[a].transform.forward,spinningStrength*a);
					dnaPartsRight[a].transform.RotateAround(dnaPartsLeft[a].transform.position,dnaPartsLeft[a].transform.forward,spinningStrength*a);
					// The halves move in opposite directions along their rotated left axis by the
					// split distance.
					dnaPartsLeft[a].transform.position = position+dnaPartsLeft[a].transform.rotation*Vector3.left*-localSplitDistance;
					dnaPartsRight[a].transform.position = position+dnaPartsRight[a].transform.rotation*Vector3.left*localSplitDistance;
				}
				
				// Vitamin C sits at 0.15, the point where the strand opening begins.
				vitamineC.transform.position = spline.GetPositionOnSplineWithOverflow(0.15f);
				vitamineC.transform.rotation = spline.GetOrientationOnSpline(0.15f);
			}
		}
	}
}
