/*
 * Keeps one CoreUIMarker under this transform for each entry of CoreMarker.markers and rebuilds
 * that pairing in every Update. Labels that were destroyed are dropped, and labels whose marker is
 * gone, or all labels when the display type is NONE, are closed. Each CoreMarker left without a
 * label gets one instantiated from the CoreUILayout prefab. The labels are then sorted by distance
 * to the camera, reordered as siblings and given the container rect, and with scaleMarkers on
 * their scale is set from distance. Awake clears existing children and publishes the static
 * instance.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode()]
public class CoreUIMarkerManager : MonoBehaviour
{
	/// <summary>
	/// Orders by ascending distanceToCamera; a pair with a null label compares as equal.
	/// </summary>
	private static int ZSort (CoreUIMarker marker1, CoreUIMarker marker2)
	{
		if(marker1 != null && marker2 != null)
		{
			return marker1.markerInstance.distanceToCamera.CompareTo(marker2.markerInstance.distanceToCamera);
		}
		return 0;
	}

	public static CoreUIMarkerManager instance;


	//-------------------
	public bool scaleMarkers = true;
	
	public bool useCustomContainerRect;
	public Rect customContainerRect = new Rect();
	
	private Rect markerContainerRect = new Rect();
	
	//-------------------------------------
	private List<CoreUIMarker> markerList = new List<CoreUIMarker>();
	
	private CoreUIMarker[] markerListCopy;
	
	private CoreUIMarker currentMarker;
	
	//-------------------------------------
	
	
	private void Awake ()
	{
		instance = this;
		// Children are collected first because destroying them while enumerating the transform
		// would change the collection being walked.
		List<Transform> childs = new List<Transform>();
		
		foreach (Transform child in transform)
		{
			childs.Add(child);
		}
		
		foreach (Transform child in childs)
		{
			DestroyImmediate(child.gameObject,false);
		}
		
	}
	
	private void OnDestroy ()
	{
		instance = null;
	}
	
	
	//-------------------------------------
	
	private void Update ()
	{
		
		if(CoreUIMainContainer.instance != null)
		{
			if(CoreUIMainContainer.instance.fullscreen)
			{
				markerContainerRect = new Rect(0,0,Screen.width,Screen.height);
			}
			else
			{
				Rect rect = CoreUIMainContainer.instance.pixelRect;
				// The rect is made relative to the main container's pixelRect; without a custom
				// rect, a pixelRect of (100,50,800,600) becomes (0,0,800,600).
				markerContainerRect = useCustomContainerRect ? customContainerRect : rect;
				markerContainerRect.x -= rect.x;
				markerContainerRect.y -= rect.y;
			}
		}
		
		
		//-------------------------
		
		List<CoreMarker> copyList = new List<CoreMarker>();
		
		copyList.AddRange(CoreMarker.markers);
		
		CoreUIMarker[] markerListCopy = markerList.ToArray();
		
		// Rebuilt without labels that Unity has destroyed, which compare equal to null.
		markerList.Clear();
		
		
		for(int i = 0; i < markerListCopy.Length; i++)
		{
			CoreUIMarker marker = markerListCopy[i];
			if(marker != null)
			{
				markerList.Add(marker);
			}
		}
	
		// Each i-- after a removal keeps the index on the element that shifted into place. A
		// matched CoreMarker is removed from copyList, so a second label for the same marker finds
		// no match and is closed, and whatever remains in copyList lacks a label.
		for(int i = 0; i < markerList.Count; i++)
		{
			CoreUIMarker marker = markerList[i];
			if(CoreMarker.displayType == CoreMarkerDisplayType.NONE)
			{
				markerList.Remove(marker);
				marker.Close();
				i--;
			}
			else
			if(marker.markerInstance == null)
			{
				markerList.Remove(marker);
				marker.Close();
				i--;
			}
			else
			if(!copyList.Contains(marker.markerInstance))
			{
				markerList.Remove(marker);
				marker.Close();
				i--;
			}
			else
			{
				copyList.Remove(marker.markerInstance);
			}
		}
		
		
		if(CoreMarker.displayType != CoreMarkerDisplayType.NONE)
		for(int i = 0; i < copyList.Count; i++)
		{
			CoreUIMarker marker = CoreUISupplier.InstantiateObject<CoreUIMarker>(CoreUILayout.coreUIMarker, transform, false);
				
			marker.gameObject.name = "CoreUIMarker";
			marker.SetMarkerInstance( copyList[i] );
				
			markerList.Add(marker);
		}
		
		
		//--------------------------
		
		markerList.Sort(ZSort);
		
		
		float zMin = 1;
		float zMax = 1;
		
		foreach(CoreUIMarker marker in markerList)
		{
			marker.displayRect = markerContainerRect;
			marker.scale = 1;
			// Labels are sorted nearest first, and each is moved to the front in turn, so the
			// farthest ends up first in sibling order and is drawn behind the nearer ones.
			marker.transform.SetAsFirstSibling();
		}
		
		// Scaling needs at least three labels; otherwise all keep the scale 1 set above.
		if(scaleMarkers && markerList.Count > 2)
		{
			List<CoreUIMarker> displayedMarkerList = new List<CoreUIMarker>();
			
			foreach(CoreUIMarker marker in markerList)
			{
				if( marker.markerInstance.scalable && !marker.markerInstance.hidden && !marker.markerInstance.closed )
				{
					displayedMarkerList.Add(marker);
				}
			}
			
			if(displayedMarkerList.Count > 0)
			{
				// Because the list is sorted nearest first, zMin is the farthest distance and zMax
				// is nearest minus farthest, which is zero or negative.
				zMin = displayedMarkerList[displayedMarkerList.Count-1].markerInstance.distanceToCamera;
				zMax = displayedMarkerList[0].markerInstance.distanceToCamera - zMin;
			}
			
			foreach(CoreUIMarker marker in displayedMarkerList)
			{
				// Nearest gets 1 and farthest 0.5; with distances 2 and 10, a marker at 6 gets 0.5
				// + 0.5 * (-4) / (-8) = 0.75.
				marker.scale = 0.5f + 0.5f * (marker.markerInstance.distanceToCamera - zMin)/zMax;
			}
		}
		
		
			
		
		

	}
	

	//-------------------------------------

}
