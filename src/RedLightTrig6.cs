/*
 * Moves its parent's fourth child to local z zero while enabled and back to its stored position
 * when disabled.
 */
using UnityEngine;

public class RedLightTrig6 : MonoBehaviour
{
	Vector3 AboveRoadPos;
	Vector3 OnTheRoadPos;
	Transform TriggerObjT;

	void Awake()
	{

		//Storing Red Light Trigger Object's Transform
		TriggerObjT = transform.parent.GetChild(3);

		//Storing its positions
		AboveRoadPos = TriggerObjT.localPosition;
		// Keeps local x and y and only zeroes local z.
		OnTheRoadPos = new Vector3(TriggerObjT.localPosition.x, TriggerObjT.localPosition.y, 0);
	}

	void OnEnable()
	{
		TriggerObjT.localPosition = OnTheRoadPos;
	}

	void OnDisable()
	{
		TriggerObjT.localPosition = AboveRoadPos;
	}

}
