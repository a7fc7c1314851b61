/*
 * Minimap radar: two markers, white for the local rider and red for the leader, are created under
 * debugMap and moved each physics step by scaling world positions into radar space. The red marker
 * shows only when SetLeader finds a non-zero leader id that differs from the local rider's. Start
 * separately pulses the halo's alpha.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiRadar : MonoBehaviour 
{
	private static UiRadar _instance;

	public static UiRadar Instance 
	{
		get 
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<UiRadar>();
			}
			return _instance;
		}
	}

	[Header("Container:")]
	public Transform debugMap;
	[Header("Rider Point prefab:")]
	public GameObject prefabSnakePoint;

	public Image haloRadar;

	private RectTransform me_RectTransform;

	private RectTransform leader_RectTransform;

	private RiderDataEntity me_DataEntity;

	private RuntimeDataEntity leader_DataEntity;

	/// <summary>
	/// The scale is radarRadius / worldRadius; with these values a world point at (150, 0) maps to
	/// (31.5, 0). FixedUpdate replaces worldRadius with the border manager's InitialRadius when one
	/// exists.
	/// </summary>
	private float worldRadius = 300;
	private float radarRadius = 63;

	void Awake()
	{
		me_RectTransform = GetPointRectTransform(Color.white);

		leader_RectTransform = GetPointRectTransform(Color.red);

		me_RectTransform.gameObject.SetActive (false);
		leader_RectTransform.gameObject.SetActive (false);
	}

	IEnumerator Start()
	{
		if (haloRadar != null)
		{
			Color color = haloRadar.color;
			
			// Alpha moves by 0.1 every 0.2 s and turns back at 0.2 and 0.8; the loop never ends,
			// so the final yield runs only without a halo image.
			float increaser = -0.1f;
			
			while(true)
			{
				yield return new WaitForSeconds(0.2f);
				
				if (color.a <= 0.2f)
				{
					increaser = 0.1f;
				}
				
				if (color.a >= 0.8f)
				{
					increaser = -0.1f;
				}
				color.a += increaser;
				haloRadar.color = color;
			}
		}

		yield return null;
	}

	RectTransform GetPointRectTransform(Color color)
	{
		GameObject pointGameObject = Instantiate(prefabSnakePoint);
		
		Image pointImage = pointGameObject.GetComponent<Image>();
		
		pointImage.color = color;
		
		pointGameObject.transform.parent = debugMap;
		
		return pointGameObject.transform as RectTransform;
	}

	void UpdateDebugMap(Vector2 position, RectTransform rectTransform)
	{
		if (rectTransform != null)
			rectTransform.anchoredPosition = position * (radarRadius / worldRadius);
	}

	void FixedUpdate()
	{
		if (BorderBoxManager.Instance != null)
			worldRadius = BorderBoxManager.Instance.InitialRadius;

		if (me_DataEntity != null)
		{
			UpdateDebugMap (me_DataEntity.position, me_RectTransform);
		}

		if (leader_DataEntity != null)
		{
			UpdateDebugMap (leader_DataEntity.positionLeader, leader_RectTransform);
		}
	}

	public void AddMe(RiderDataEntity riderDataEntity)
	{
		me_DataEntity = riderDataEntity;

		me_RectTransform.gameObject.SetActive (true);
	}

	public void AddLeader(RuntimeDataEntity runtimeDataEntity)
	{
		leader_DataEntity = runtimeDataEntity;

		leader_RectTransform.gameObject.SetActive (true);
	}

	public void RemoveLeaderById(ulong id)
	{
		// Hides the marker only if the tracked leader has this id; the entity stays stored, so
		// FixedUpdate still moves the hidden marker.
		if (leader_DataEntity != null && leader_RectTransform != null)
		{
			if ( leader_DataEntity.Id.Equals(id))
			{
				leader_RectTransform.gameObject.SetActive (false);
			}
		}
	}

	public void RemoveLeader()
	{
		leader_DataEntity = null;

		leader_RectTransform.gameObject.SetActive (false);
	}

	public void SetLeader( RuntimeDataEntity runtimeDataEntity )
	{
		// Does nothing before AddMe is called. A leader id of 0, or the local rider being the
		// leader, clears the red marker.
		if (me_DataEntity != null)
		{
			if (me_DataEntity.id != runtimeDataEntity.snakeIdLeader && runtimeDataEntity.snakeIdLeader != 0)
			{
				AddLeader (runtimeDataEntity);
			}
			else
			{
				RemoveLeader ();
			}
		}
	}
}
