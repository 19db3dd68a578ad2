/*
 * In developer mode, Ctrl+L writes a PNG thumbnail of every page in the book. It walks backwards
 * from the last chapter's last page. For each page it activates the page and waits for its build
 * callback, then sets any 3D state and waits a fixed number of frames. After that it captures the
 * screen at the end of the frame and steps to the left neighbour, or to the previous chapter's
 * last page. The walk ends at the first page of the first chapter, and
 * creatingThumbnailsInProgress blocks a second run meanwhile.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class BookThumbCreator : MonoBehaviour {

	public static bool creatingThumbnailsInProgress = false;

	public static void Init(){
		new GameObject("ThumbCreator").AddComponent<BookThumbCreator>();
	}

	public void Update(){
		if(BookControl.developerMode && !creatingThumbnailsInProgress && Input.GetKeyDown(KeyCode.L) && Input.GetKey(KeyCode.LeftControl)){

			if(BookControl.loadExternalProject){
				BookEditor.ClearThumbailDirectories();
			}

			CreateThumbnailsOfChapter(BookData.instance.chapters.Count -1);

			creatingThumbnailsInProgress = true;
		}

		// The capture starts on the 26th Update call after the delay is set to 25, which gives the
		// page and its 3D state time to render.
		if(content3dDelay > 0){
			content3dDelay--;
		}else if(content3dDelay == 0){
			content3dDelay = -1;
			StartCoroutine(CreateThumbnailOfCurrentPage());
		}
	}

	public int content3dDelay = -1;

	public void CreateThumbnailsOfChapter(int chapterIndex){
		BookControl.SetView(BookView.PageView, chapterIndex, BookData.instance.chapters[chapterIndex].pages.Count -1);
		// Hooks into the page that SetView has just made active. Its build callback continues the
		// walk.
		BookPageView.activePage.buildingCompleteCallBack = PageBuildCompleteCallBack;
	}

	public void PageBuildCompleteCallBack(){
		if(BookPageView.activePage.scene3DContent != null && Book3DSceneManager.actualBaseControl != null){
			Book3DSceneManager.actualBaseControl.SetState(BookPageView.activePage.scene3DContent.scene3DData.state, true);
			content3dDelay = 25;
		}else{
			content3dDelay = 25;
		}
	}

	/// <summary>
	/// Walks left within the chapter, and from a chapter's first page on to the previous chapter's
	/// last page. After the book's first page it finishes and refreshes the media files.
	/// </summary>
	public void ThumbnailCreationOfPageComplete(){
		if(BookPageView.leftPage != null){			
			
			if(BookPageView.activePage.scene3DContent != null){
				
				
				// Turns off the 3D content of the page just captured before the next page is
				// activated.
				BookPageView.activePage.scene3DContent.Set3DActive(false);
				
			}
			
			BookPageView.SetActivePage(BookPageView.leftPage.pageData, false);
			
			BookPageView.activePage.buildingCompleteCallBack = PageBuildCompleteCallBack;
			
			
			
		}else if(BookPageView.activePage.pageData.parentChapterData.index > 0){
			CreateThumbnailsOfChapter(BookPageView.activePage.pageData.parentChapterData.index - 1);
		}else{
			ConvertTextures();
			creatingThumbnailsInProgress = false;
			BookMediaFile.UpdateAllFiles();
		}
	}
	
	public void ConvertTextures(){
		
	}
	
	/// <summary>
	/// Renders the texture through a material into a render texture fitted inside a maxSize square,
	/// then reads that back into a new ARGB32 texture. The input texture is destroyed, so callers
	/// must only use the returned one. The previously active render texture is restored afterwards
	/// so that later rendering is unaffected.
	/// </summary>
	public Texture2D ScaleDownTexture(Texture2D texture, int maxSize){
		
		Shader shader = ResourceSupplier.LoadResource("core/shader/BlitPainter", typeof(Shader)) as Shader;
		Material mat = new Material(shader);
		mat.mainTexture = texture;
		
		Rect newRect = RectSupplier.FittingInsideWithoutRatioLost(Screen.width, Screen.height, new Rect(0, 0, maxSize, maxSize));
		
		int newSizeX = (int) newRect.width;
		int newSizeY = (int) newRect.height;
		
		RenderTexture rTexNew = new RenderTexture(newSizeX, newSizeY, 0);	
		Graphics.Blit (texture, rTexNew, mat);
		
		Object.DestroyImmediate(texture, false);
		texture = new Texture2D(newSizeX, newSizeY, TextureFormat.ARGB32, false);
		
		RenderTexture actualRenderTexture = RenderTexture.active;
		RenderTexture.active = rTexNew;
		
		texture.ReadPixels(new Rect(0, 0, newSizeX, newSizeY), 0, 0);
		
		RenderTexture.active = actualRenderTexture;
		
		Object.Destroy(rTexNew);
		
		texture.Apply();
		
		Object.DestroyImmediate(mat, false);
		
		return texture;
	}
	
	/// <summary>
	/// Captures the rendered page, scales it down and stores it where BookPageData reads its
	/// thumbnail: in the project's media folder, or for the intern book in its Resources folder.
	/// </summary>
	public IEnumerator CreateThumbnailOfCurrentPage(){
		yield return new WaitForEndOfFrame();

		Texture2D screenshot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		screenshot.Apply();
		Texture2D thumbnail = ScaleDownTexture(screenshot, 256);

		BookPageData pageData = BookPageView.activePage.pageData;
		string thumbName = "thumb" + StringSupplier.AddZeros(pageData.parentChapterData.index, 3) + "-" + StringSupplier.AddZeros(pageData.indexInChapter, 4);
		string folder = BookControl.loadExternalProject ? Path.Combine(BookEditor.mediaPath, "pageThumbnails") : Path.Combine(Application.dataPath, "book/resources/" + BookEditor.internPageThumbnailsPath);
		Directory.CreateDirectory(folder);
		File.WriteAllBytes(Path.Combine(folder, thumbName + ".png"), thumbnail.EncodeToPNG());
		Object.Destroy(thumbnail);

		ThumbnailCreationOfPageComplete();
	}
}
