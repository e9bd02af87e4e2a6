using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Expects wheels at the parent's child 0, brake lights at child 1, and the horn AudioSource on the
/// root.
/// </summary>
public class AICarTrigger6 : MonoBehaviour
{

	AICarRoute6 MainRouteScript; //To reference main script
	int ThisCarsSeqNumber; //Assigning car sequence number

	Transform[] AllWheels; 
	public float MaxSpeed = 10;
	float SpeedIncreament = 0.5f;
	GameObject BrakeLights;
	float CurrrentSpeed;
	
	bool FacingVehicle; //This bool will be true if its facing another Car or player'svehicle
	/// <summary>
	/// Counts overlapping vehicles so the car resumes only after all of them have left.
	/// </summary>
	int CollisionCount;

	AudioSource HornSound;

	void Awake()
    {
		HornSound = transform.root.GetComponent<AudioSource>();
	}

	void Start()
    {
		//Storing all wheels
		Transform AllWheelsObject = transform.parent.GetChild(0);
		int TotalWheels = AllWheelsObject.childCount;
		AllWheels = new Transform[TotalWheels];
		for (int i = 0; i < TotalWheels; i++)
		{
			AllWheels[i] = AllWheelsObject.GetChild(i);
		}

		//Storing brake lights object reference
		BrakeLights = transform.parent.GetChild(1).gameObject;
		StartCoroutine(SpeedUp());
	}


	void OnTriggerEnter(Collider collision)
	{
		string Tag = collision.gameObject.tag; //Finding the trigger object's TAG

        switch (Tag)
        {
			// Each zone ends the ramp that is running, so only the new one sets the speed.
			case "SpeedUp":
				if (!FacingVehicle)
				{
					StopAllCoroutines();
					StartCoroutine(SpeedUp());
				}
				break;
			case "SpeedDown":
				if (!FacingVehicle)
				{
					StopAllCoroutines();
					StartCoroutine(SpeedDown(5));
				}
                break;
			case "AICAR":
			case "Vehicle":
				CollisionCount += 1;
				// Cancels any running ramp so it cannot overwrite the stop.
				StopAllCoroutines();
				FacingVehicle = true;
				BrakeLights.SetActive(true);
				CurrrentSpeed = 0;
				MainRouteScript.SetCarSpeed(ThisCarsSeqNumber, 0);
				// Only the Vehicle tag honks; other AI cars just stop the car.
				if (Tag == "Vehicle")
				{
					HornSound.Play();
				}
				break;
        }
		
	}

	void OnTriggerExit(Collider collision)
	{
		string Tag = collision.gameObject.tag; //Finding the trigger object's TAG
		
		if (Tag == "Vehicle" || Tag == "AICAR")
		{
			CollisionCount -= 1;
			if (CollisionCount == 0)
			{
				StopAllCoroutines();
				FacingVehicle = false;
				StartCoroutine(SpeedUp());
			}
		}
	}

	void FixedUpdate()
    {
		// rotating the wheels
		foreach(Transform wheel in AllWheels)
        {
			// Wheels spin 50 degrees per second for each unit of speed.
			wheel.Rotate(Vector3.right * CurrrentSpeed * 50 * Time.deltaTime);
		}
	}

	

	/// <summary>
	/// Adds 0.5 every 0.3 s, so reaching MaxSpeed 10 from rest takes 20 steps, about 6 s, then
	/// snaps to MaxSpeed.
	/// </summary>
	IEnumerator SpeedUp()
	{
		if (FacingVehicle)
		{
			yield break;
		}
		BrakeLights.SetActive(false);
		while (CurrrentSpeed < MaxSpeed)
		{
			CurrrentSpeed += SpeedIncreament;
			MainRouteScript.SetCarSpeed(ThisCarsSeqNumber, CurrrentSpeed);
			yield return new WaitForSeconds(0.3f);
		}
		
		CurrrentSpeed = MaxSpeed;
		MainRouteScript.SetCarSpeed(ThisCarsSeqNumber, CurrrentSpeed);

	}

	/// <summary>
	/// Subtracts 2 per step and then snaps to MinSpeed: from 10 to 5 it passes 8, 6, 4, then 5.
	/// </summary>
	IEnumerator SpeedDown(float MinSpeed)
	{
		BrakeLights.SetActive(true);
		while (CurrrentSpeed > MinSpeed)
		{
			CurrrentSpeed -= 2;
			MainRouteScript.SetCarSpeed(ThisCarsSeqNumber, CurrrentSpeed);
			yield return new WaitForSeconds(0.3f);
		}
		CurrrentSpeed = MinSpeed;
		MainRouteScript.SetCarSpeed(ThisCarsSeqNumber, CurrrentSpeed);
	}

	//This function is calling from AICarRoute6 Component
	public void AssignValues(AICarRoute6 Script, int SeqNumber)
	{
		 MainRouteScript = Script;
		ThisCarsSeqNumber = SeqNumber;
	}
}
