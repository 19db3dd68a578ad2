/*
 * Describes one cell of the scene grid: scene name, optional state name, title, grid position and
 * four neighbour links that the scene manager fills in. The thumbnail is loaded lazily, first from
 * Resources and then from a base64 PNG in PlayerPrefs keyed by scene and state, and is cached.
 * SetThumbnail replaces the cached texture and can write or delete the PlayerPrefs entry.
 */
using UnityEngine;
using System;

public class CoreSceneLink {
	const string resourcePath = "Assets/_coreData/resources/";
	const string thumbnailPath = "thumbnails/";

	public string sceneName;
	public string stateName;
	public string title;

	Texture2D _thumbnail;

	public CoreSceneLink leftNeighbour;
	public CoreSceneLink rightNeighbour;
	public CoreSceneLink topNeighbour;
	public CoreSceneLink bottomNeighbour;

	public int positionX;
	public int positionY;

	/// <summary>
	/// Passing false for both save flags only caches the given texture and persists nothing.
	/// </summary>
	public CoreSceneLink(string sceneName, string title, string stateName = null, Texture2D thumbnail = null) {
		this.sceneName = sceneName;
		this.title = title;
		this.stateName = stateName;
		if(thumbnail != null) {
			SetThumbnail(thumbnail, false, false);
		}
	}

	public Texture2D GetThumbnail() {
		if(_thumbnail == null) {
			// A null state name adds nothing after the underscore, so scene "a" with no state
			// loads "thumbnails/a_".
			_thumbnail = Resources.Load(thumbnailPath + sceneName + "_" + stateName, typeof(Texture2D)) as Texture2D;

			if(_thumbnail == null && PlayerPrefs.HasKey("thumbnailData_" + sceneName + "_" + stateName)) {
				String encodedBase64 = PlayerPrefs.GetString("thumbnailData_" + sceneName + "_" + stateName);
				byte[] generated_bytes = Convert.FromBase64String(encodedBase64);
				// The 1x1 size is only a starting size, because LoadImage resizes the texture to
				// the PNG's dimensions.
				Texture2D decodedTexture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
				decodedTexture.LoadImage(generated_bytes);
				decodedTexture.Apply();
				_thumbnail = decodedTexture;
			}

			if(_thumbnail != null)
				_thumbnail.wrapMode = TextureWrapMode.Clamp;
		}
		return _thumbnail;
	}

	public void SetThumbnail(Texture2D texture, bool saveToPlayerPrefs, bool saveToAssets) {
		if(texture != null) {
			texture.wrapMode = TextureWrapMode.Clamp;
		}

		if(saveToPlayerPrefs) {
			if(texture == null) {
				PlayerPrefs.DeleteKey("thumbnailData_" + sceneName + "_" + stateName);
			}
			else {
				byte[] bytes = texture.EncodeToPNG();
				String encodedBase64 = Convert.ToBase64String(bytes);
				PlayerPrefs.SetString("thumbnailData_" + sceneName + "_" + stateName, encodedBase64);
			}
		}

		// The previously cached texture is destroyed before it is replaced, so any caller still
		// holding it gets a destroyed object.
		if(_thumbnail != null) {
			GameObject.DestroyImmediate(_thumbnail);
		}
		_thumbnail = texture;
	}
}
