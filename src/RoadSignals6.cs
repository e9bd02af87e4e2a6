using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each child is one signal whose lights are green at 0, amber at 1, red at 2; at least two
/// children are required.
/// </summary>
public class RoadSignals6 : MonoBehaviour
{
	public float DelayBetweenSignals = 20;
	public float AmberLightsDelay = 1.5f;
	bool StartOfGame = true;
	int TotalSignals;

	Transform AllSignalsObject;
	GameObject[] Signal1Lights;
	GameObject[] Signal2Lights;
	GameObject[] Signal3Lights;
	GameObject[] Signal4Lights;

	void Start()
	{

		StartOfGame = true;

		AllSignalsObject = this.gameObject.transform;
		TotalSignals = AllSignalsObject.childCount;

		Signal1Lights = new GameObject[3];
		Signal2Lights = new GameObject[3];

		// Signals 3 and 4 exist only when those children are present; children beyond four are
		// ignored.
		if (TotalSignals > 2)
		{
			Signal3Lights = new GameObject[3];
		}
		if (TotalSignals > 3)
		{
			Signal4Lights = new GameObject[3];
		}

		for (int i = 0; i < 3; i++)
		{

			Signal1Lights[i] = AllSignalsObject.GetChild(0).GetChild(i).gameObject;
			Signal2Lights[i] = AllSignalsObject.GetChild(1).GetChild(i).gameObject;
			if (TotalSignals > 2)
			{
				Signal3Lights[i] = AllSignalsObject.GetChild(2).GetChild(i).gameObject;
			}
			if (TotalSignals > 3)
			{
				Signal4Lights[i] = AllSignalsObject.GetChild(3).GetChild(i).gameObject;
			}
		}

		if (TotalSignals == 2)
		{
			StartCoroutine(Start2WaySignals());
		}
		else if (TotalSignals > 2)
		{
			StartCoroutine(Start3And4WaySignals());
		}
	}


	/// <summary>
	/// One full cycle takes 2 × (DelayBetweenSignals + 2 × AmberLightsDelay), 46 s with the
	/// defaults.
	/// </summary>
	IEnumerator Start2WaySignals()
	{
		//TURNING ON FIRST SIGNAL GREEN LIGHT
		if (StartOfGame == true)
		{
			Signal2Lights[2].SetActive(true);
			Signal1Lights[0].SetActive(true);
			yield return new WaitForSeconds(DelayBetweenSignals);
			StartOfGame = false;
		}
		while (true)
		{
			// Each later step relies on the lights left on by the previous step.
			Signal1Lights[0].SetActive(false);
			Signal1Lights[1].SetActive(true); //amber lights
			yield return new WaitForSeconds(AmberLightsDelay);
			Signal1Lights[1].SetActive(false);
			Signal1Lights[2].SetActive(true); //red lights
			// Signal 2 shows amber with red still lit before it turns green.
			Signal2Lights[1].SetActive(true);  //Second signal amber lights
			yield return new WaitForSeconds(AmberLightsDelay);
			Signal2Lights[1].SetActive(false);
			Signal2Lights[2].SetActive(false);//turning off second signal red lights
			Signal2Lights[0].SetActive(true);//Second signal green lights
			yield return new WaitForSeconds(DelayBetweenSignals);

			Signal2Lights[0].SetActive(false);
			Signal2Lights[1].SetActive(true);//Second signal amber lights
			yield return new WaitForSeconds(AmberLightsDelay);
			Signal2Lights[1].SetActive(false);
			Signal2Lights[2].SetActive(true);//Second signal red lights
			Signal1Lights[1].SetActive(true); //First signal amber lights
			yield return new WaitForSeconds(AmberLightsDelay);
			Signal1Lights[1].SetActive(false);//turning off first signal amber lights
			Signal1Lights[2].SetActive(false);//turning off first signal red lights
			Signal1Lights[0].SetActive(true);//first Signal green lights
			yield return new WaitForSeconds(DelayBetweenSignals);
		}
	}


	/// <summary>
	/// Signals 1 and 2 share one phase and 3 and 4 the other, so the cycle length matches the
	/// two-way case.
	/// </summary>
	IEnumerator Start3And4WaySignals()
	{
		//TURNING ON FIRST SIGNAL GREEN LIGHT
		if (StartOfGame == true)
		{
			Signal3Lights[2].SetActive(true);
			if (TotalSignals > 3)
			{
				Signal4Lights[2].SetActive(true);
			}
			Signal1Lights[0].SetActive(true);
			Signal2Lights[0].SetActive(true);
			yield return new WaitForSeconds(DelayBetweenSignals);
			StartOfGame = false;
		}
		while (true)
		{
			Signal1Lights[0].SetActive(false);
			Signal2Lights[0].SetActive(false);
			Signal1Lights[1].SetActive(true); //amber lights
			Signal2Lights[1].SetActive(true); //Second signal amber lights
			yield return new WaitForSeconds(AmberLightsDelay);
			Signal1Lights[1].SetActive(false);
			Signal2Lights[1].SetActive(false);//turning off second signal amber lights
			Signal1Lights[2].SetActive(true); //red lights
			Signal2Lights[2].SetActive(true);//second signal red lights

			// Phase 2 gets amber only after phase 1 has turned red, so the two phases are never
			// green together.
			Signal3Lights[1].SetActive(true);  //3rd signal amber lights
			if (TotalSignals > 3)
			{
				Signal4Lights[1].SetActive(true);
			}

			yield return new WaitForSeconds(AmberLightsDelay);

			Signal3Lights[1].SetActive(false);  //3rd signal amber lights
			if (TotalSignals > 3)
			{
				Signal4Lights[1].SetActive(false);
			}
			Signal3Lights[2].SetActive(false);//turning off 3rd signal red lights
			if (TotalSignals > 3)
			{
				Signal4Lights[2].SetActive(false);
			}
			Signal3Lights[0].SetActive(true);//3rd Signal green lights
			if (TotalSignals > 3)
			{
				Signal4Lights[0].SetActive(true);
			}
			yield return new WaitForSeconds(DelayBetweenSignals);
			Signal3Lights[0].SetActive(false);//3rd signal green lights
			if (TotalSignals > 3)
			{
				Signal4Lights[0].SetActive(false);
			}
			Signal3Lights[1].SetActive(true);//3rd signal amber lights
			if (TotalSignals > 3)
			{
				Signal4Lights[1].SetActive(true);
			}

			yield return new WaitForSeconds(AmberLightsDelay);

			Signal3Lights[1].SetActive(false);//3rd signal amber lights
			if (TotalSignals > 3)
			{
				Signal4Lights[1].SetActive(false);
			}
			Signal3Lights[2].SetActive(true);//turning 3rd signal red lights
			if (TotalSignals > 3)
			{
				Signal4Lights[2].SetActive(true);
			}
			Signal1Lights[1].SetActive(true); //First signal amber lights
			Signal2Lights[1].SetActive(true); //Second signal amber lights
			yield return new WaitForSeconds(AmberLightsDelay);
			Signal1Lights[1].SetActive(false);//turning off first signal amber lights
			Signal2Lights[1].SetActive(false);//turning off second signal amber lights
			Signal1Lights[2].SetActive(false);//turning off first signal red lights
			Signal2Lights[2].SetActive(false);
			Signal1Lights[0].SetActive(true);//first Signal green lights
			Signal2Lights[0].SetActive(true);//second Signal green lights

			yield return new WaitForSeconds(DelayBetweenSignals);
		}
	}
}
