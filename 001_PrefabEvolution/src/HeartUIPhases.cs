/*
 * Base behaviour for heart-cycle timelines. It creates one image per HeartPhase plus one extra,
 * paints each phase's texture at the panel's size, and each frame places the images horizontally
 * by phase start, shifted by the shared shiftPercent and wrapped. The extra image repeats the
 * phase with the largest shifted start one panel width further left, so a phase that crosses the
 * right edge also shows at the left. Update waits one frame before the first repaint and then
 * calls UpdateImages every frame. It samples HeartAnimatorBase.globalAnimPercent and repaints only
 * after a size change has held for two checks. Subclasses call CreateImages in Start and may
 * override the repaint and update steps.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UIController, that draws textures for the representation of the heart's systole-diastole cycle. Used as abstract superclass for {@link HeartUIPhaseNumbers}, {@link HeartUIPhaseName} and {@link HeartUIPhaseLines}.
/// </summary>
public class HeartUIPhases : MonoBehaviour
{
	/// <summary>
	/// Static, so every timeline instance shares the same shift.
	/// </summary>
	public static float shiftPercent  = 0;
	public RectTransform knob;
	public GameObject imagePrefab;
    protected UnityEngine.UI.Image[] images;
    protected HeartPhase[] phases;
    protected HeartPhase phase;
    protected UnityEngine.RectTransform rectTransform;
	protected bool waitForNewSize;
	protected float currentWidth;
	protected float currentHeight;
	protected float lastRepaintWidth;
	protected float lastRepaintHeight;
	
	protected float globalPercent;
	protected float globalShiftedPercent;
    protected HeartPhase activePhase;
    protected int activePhaseIndex;
    protected HeartPhase phaseToDuplicate;
    protected int phaseToDuplicateIndex;
    protected Color defaultColor = Color.white;
    protected Color activeColor = Color.red;
    /// <summary>
    /// Counts down in Update; when it reaches 0 the textures are painted, and from then on
    /// UpdateImages runs.
    /// </summary>
    protected int firstRepaintDelay = 1;

	protected virtual Image[] CreateImages (HeartPhase[] phases)
    {
		// The extra slot holds the wrap-around duplicate.
		Image[] images = new Image[phases.Length +1]; // one to much
		// The template is active while cloned so the clones start active, then is hidden again.
		imagePrefab.SetActive (true);
		for (int i = 0; i < images.Length; i++) {
            Image image = Object.Instantiate (imagePrefab).GetComponent<Image>();
            image.transform.SetParent(imagePrefab.transform.parent);
            // Each new clone moves to the front of the sibling list, so it draws behind earlier
            // siblings.
            image.transform.SetAsFirstSibling();
            images[i] = image;			
		}
		imagePrefab.SetActive (false);
		return images;				
	}

	protected virtual void RepaintTextures ()
    {
        if (this.firstRepaintDelay == 0)
        {
            this.RepaintTextures(this.phases, this.images);
        }
    }

	protected virtual void RepaintTextures (HeartPhase[] phases, Image[] images)
    {
		this.currentWidth = this.lastRepaintWidth = rectTransform.rect.width;
		this.currentHeight = this.lastRepaintHeight = rectTransform.rect.height;
		for (int i = 0; i < phases.Length; i++) {
            Image image = images [i];
            // The panel size is truncated to whole pixels; lastRepaintWidth and lastRepaintHeight
            // record it so UpdateImages can scale the images later.
            Texture2D texture = phases[i].CreateTexture((int) this.currentWidth, (int) this.currentHeight);
            image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
            image.rectTransform.sizeDelta = new Vector2(image.sprite.texture.width, image.sprite.texture.height);  
		}
	}

    protected virtual void Awake ()
    {
        this.rectTransform = gameObject.GetComponent<RectTransform>();
    }

    /// <summary>
    /// Size changes are debounced, e.g. width 800 to 900 sets waitForNewSize; a repaint follows
    /// only if the next check still sees 900, and 950 restarts the wait.
    /// </summary>
    protected void SizeChangingCheck(){
    	if (this.waitForNewSize) {
    		if(this.currentWidth == this.rectTransform.rect.width
    			&& this.currentHeight == this.rectTransform.rect.height){
    			this.RepaintTextures();
    			this.waitForNewSize = false;
    		}else{
				this.currentWidth = this.rectTransform.rect.width;
		    	this.currentHeight = this.rectTransform.rect.height;
    		}
    	}else if(this.currentWidth != this.rectTransform.rect.width
    		|| this.currentHeight != this.rectTransform.rect.height){
    		this.waitForNewSize = true;
    		this.currentWidth = this.rectTransform.rect.width;
	    	this.currentHeight = this.rectTransform.rect.height;
    	}
    }

	 protected virtual void UpdateImages (HeartPhase[] phases, Image[] images, RectTransform knob)
    {
        this.phaseToDuplicate = null;
        // Starts at -1 so the first phase always wins.
        float phaseToDuplicateStartPercent = -1;
        Image duplicateImage = images[images.Length - 1];

        for (int i = 0; i < phases.Length; i++)
        {
            Image image = images [i];
            this.phase = phases [i];
            // Shifted start wrapped into the panel, e.g. start 0.8 with shift 0.3 gives 0.1.
            float huiPercent = (this.phase.startPercent + shiftPercent) % 1;
            // A strict comparison means a tie keeps the earlier index.
            if (huiPercent > phaseToDuplicateStartPercent)
            {
                phaseToDuplicateStartPercent = huiPercent;
                this.phaseToDuplicate = this.phase;
                this.phaseToDuplicateIndex = i;
            }
            image.rectTransform.anchoredPosition = new Vector2(huiPercent * this.currentWidth, 0);
            // Scales the painted size by the panel's growth since the repaint, e.g. 400 painted at
            // width 400 becomes 600 at width 600.
            image.rectTransform.sizeDelta = new Vector2(image.sprite.texture.width * this.currentWidth / this.lastRepaintWidth, image.sprite.texture.height * this.currentHeight / this.lastRepaintHeight);
            // If several phases are active, the last one wins; with none active, activePhase keeps
            // its earlier value.
            bool isActive =  this.phase.IsActive(this.globalPercent);
            if(isActive){
                this.activePhase = this.phase;
                this.activePhaseIndex = i;
            }
            image.color =  isActive ? this.activeColor : this.defaultColor;
		}
        duplicateImage.sprite = images[this.phaseToDuplicateIndex].sprite;
        // Placed one width left of its normal spot, e.g. a shifted start of 0.9 gives -0.1 times
        // the width.
        duplicateImage.rectTransform.anchoredPosition = new Vector2((this.phaseToDuplicate.startPercent + shiftPercent) % 1 - 1, 0) * this.currentWidth;
        duplicateImage.rectTransform.sizeDelta = new Vector2(duplicateImage.sprite.texture.width * this.currentWidth / this.lastRepaintWidth, duplicateImage.sprite.texture.height * this.currentHeight / this.lastRepaintHeight);
        duplicateImage.color = this.phaseToDuplicate.IsActive(this.globalPercent) ? this.activeColor : this.defaultColor;

        if (knob != null)
        {
            // Without an active phase curve the knob sits at the full panel height.
            float curveY = 1;
            // The active phase's curve sets the knob height.
            if (this.activePhase != null && this.activePhase.curveFunction != null)
            {
                curveY = this.activePhase.curveFunction.Invoke(this.globalPercent);
            }
            knob.anchoredPosition = new Vector2(globalShiftedPercent * this.currentWidth, curveY * currentHeight);
        }
    }

    protected virtual void Update()
    {
        if (this.firstRepaintDelay > 0) {
            this.firstRepaintDelay--;
            if (this.firstRepaintDelay == 0)
            {
                this.RepaintTextures();
            }            
        }else
        {
            this.UpdateImages(this.phases, this.images, this.knob);
        }
        // Sampled after UpdateImages, so images and knob use the previous frame's percent.
        this.globalPercent = HeartAnimatorBase.globalAnimPercent % 1;		
		this.globalShiftedPercent = (shiftPercent + this.globalPercent) % 1;
		this.SizeChangingCheck();
    }
}
