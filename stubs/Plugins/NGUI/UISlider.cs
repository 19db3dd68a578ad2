// Stand-in for NGUI's UISlider: a progress bar the user drags; here it holds its value like its base.
public class UISlider : UIProgressBar
{
}
