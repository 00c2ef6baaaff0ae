/*
 * Forwards left-button press and release screen positions to GameManager, ignoring frames where
 * the pointer is over UI.
 */
using UnityEngine;
using PelbeLor.Library;

public class TouchManager : TMonoSingleton<TouchManager> {

	GameObject m_selectedObject;
	// Use this for initialization

	void Start () {
	}

	bool isTouchBegan = false;

	// Update is called once per frame
	void Update() {
		if ( BPUtillity.IsPointerOverUIObject() )
			return;

		if (Input.GetMouseButtonDown(0))
		{
			GameManager.Instance.OnInputBegin(Input.mousePosition);
		}

		if (Input.GetMouseButtonUp(0) )
		{
			// A release outside the main camera's pixel rect is dropped without calling
			// OnInputEnd.
			if (!Camera.main.pixelRect.Contains(Input.mousePosition))
				return;

			GameManager.Instance.OnInputEnd(Input.mousePosition);
		}
	}

	public override void Destroy()
	{
	}

	public override void Initialize()
	{
	}
}
