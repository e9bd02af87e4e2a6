using UnityEngine;

/// <summary>
/// Expects child 0 to hold waypoints in route order and child 1 to hold cars; each car needs a
/// trigger at child 2 and headlights at child 3.
/// </summary>
public class AICarRoute6 : MonoBehaviour
{
	AICarRoute6 ThisScript; //Reference for this script (We use it in other script to access some functions from here)
	Transform[] WayPoints; //Array to store all the waypoints
	Vector3[] WayPointsPos; //Array to store all the waypoints' positions
	int TotalWayPoints;
	float[] CheckDistanceArray;
	Rigidbody[] CarsRB;
	Transform[] CarsT;
	GameObject[] CarsHeadLights;
	int TotalCars;
	int[] CarsNextPos;
	Vector3 RelativePos;
	Quaternion RelativeRot;
	float[] CarsSpeed;
	void Awake()
	{
		//Storing this script
		ThisScript = this.gameObject.GetComponent(typeof(AICarRoute6)) as AICarRoute6;


		// Traffic route waypoints
		Transform WayPointsObject = transform.GetChild(0); //reference to the parent of all waypoints (empty game object)
		// Positions are read once here, so moving waypoints in play mode has no effect unless
		// OnDrawGizmos refreshes them.
		TotalWayPoints = WayPointsObject.childCount; //storing total number of waypoints
		WayPoints = new Transform[TotalWayPoints];
		WayPointsPos = new Vector3[TotalWayPoints];

		//storing the reference and position of all waypoints (that we placed under the empty game object)
		for (int i = 0; i < TotalWayPoints; i++)
		{
			WayPoints[i] = WayPointsObject.GetChild(i);
			WayPointsPos[i] = WayPoints[i].position;
		}

		//Traffic cars
		Transform CarsObject = transform.GetChild(1); //reference to the parent of all cars (empty game object)
		TotalCars = CarsObject.childCount; //storing total number of cars
		CarsT = new Transform[TotalCars];
		CarsRB = new Rigidbody[TotalCars];
		CarsSpeed = new float[TotalCars];
		CarsHeadLights = new GameObject[TotalCars];

		for (int i = 0; i < TotalCars; i++)
		{

			CarsT[i] = CarsObject.GetChild(i);
			CarsHeadLights[i] = CarsT[i].GetChild(3).gameObject;

			// Runs in Awake, so every trigger has its route and index before its own Start begins
			// accelerating.
			CarsT[i].GetChild(2).gameObject.GetComponent<AICarTrigger6>().AssignValues(ThisScript, i); //Sending values to the child cars trigger

			//storing all the rigid bodies
			CarsRB[i] = CarsT[i].gameObject.GetComponent(typeof(Rigidbody)) as Rigidbody;
		}


		//Finding the best way point to start from the list of all waypoints
		CheckDistanceArray = new float[TotalWayPoints];
		CarsNextPos = new int[TotalCars];

		for (int j = 0; j < TotalCars; j++)
		{
			for (int i = 0; i < TotalWayPoints; i++)
			{
				CheckDistanceArray[i] = (WayPointsPos[i] - CarsRB[j].position).sqrMagnitude;
			}
			// Each car starts toward its nearest waypoint by squared distance; on a tie IndexOf
			// picks the lowest index.
			float CheckMinDistance = Mathf.Min(CheckDistanceArray);
			//Allocating the best way point
			CarsNextPos[j] = System.Array.IndexOf(CheckDistanceArray, CheckMinDistance);
		}



	}

	void FixedUpdate()
	{
		for (int i = 0; i < TotalCars; i++)
		{
			RelativePos = WayPointsPos[CarsNextPos[i]] - CarsRB[i].position; //finding the distance gap

			//Creating another Quaternion to calculate the directon between next waypoint and this car's current position
			RelativeRot = Quaternion.LookRotation(RelativePos);

			//MOVING
			CarsRB[i].MovePosition(CarsRB[i].position + CarsT[i].transform.forward * Time.deltaTime * CarsSpeed[i]);
			//ROTATING
			float QtnSpeed = CarsSpeed[i] * 0.5f;
			// Turn rate scales with speed: at speed 10 and a 0.02 s step, it covers 10% of the
			// remaining angle.
			Quaternion NewRotation = Quaternion.Slerp(CarsRB[i].rotation, RelativeRot, Time.deltaTime * QtnSpeed);
			//Only rotating if the speed is not zero 
			if (CarsSpeed[i] != 0)
			{
				CarsRB[i].MoveRotation(NewRotation);
			}

			// Squared distance ≤ 1 means within one unit of the waypoint.
			if (RelativePos.sqrMagnitude <= 1)
			{
				CarsNextPos[i] = CarsNextPos[i] + 1;
			}

			// Wrapping to 0 makes every route a closed loop.
			if (CarsNextPos[i] >= TotalWayPoints)
			{
				CarsNextPos[i] = 0;
			}

		}
	}


	//This function will be calling from AICarTrigger6 Component
	public void SetCarSpeed(int CarSeq, float CarSpeed)
	{
		// CarSeq is the index handed out in Awake.
		CarsSpeed[CarSeq] = CarSpeed;
	}

	public void SwitchHeadLights(bool SwitchIt)
	{
        // Arrays exist only after Awake, so an earlier call does nothing.
        if (CarsHeadLights != null)
        {
			foreach (GameObject Hlight in CarsHeadLights)
				Hlight.SetActive(SwitchIt);
		}
	}




	/// <summary>
	/// Rebuilds the waypoint arrays on every draw so the editor view tracks edits.
	/// </summary>
	void OnDrawGizmos()
	{
		//UPDATING WAYPOINTS.....
		Transform WayPointsObject = transform.GetChild(0); //reference to the parent of all waypoints (empty game object)
		int TotalWayPointsG = WayPointsObject.childCount; //storing total number of waypoints
		WayPoints = new Transform[TotalWayPointsG];
		WayPointsPos = new Vector3[TotalWayPointsG];


		//storing the reference and position of all waypoints (that we placed under the empty game object)
		for (int i = 0; i < TotalWayPointsG; i++)
		{
			WayPoints[i] = WayPointsObject.GetChild(i);

			WayPointsPos[i] = WayPoints[i].position;
		}

		//DRAWING THE GIZMOS...EDITOR MODE.........
		for (int i = 0; i < TotalWayPointsG; i++)
		{

			WayPointsPos[i] = WayPoints[i].position;
			Gizmos.color = Color.green;

			Gizmos.DrawCube(WayPointsPos[i], new Vector3(0.5f, 0.5f, 0.5f));
		}


		for (int i = 0; i < TotalWayPointsG; i++)
		{
			// The last waypoint links back to the first, matching the runtime loop.
			int NewPosNumber = i + 1;
			if (NewPosNumber >= TotalWayPointsG)
			{
				NewPosNumber = 0;
			}
			Gizmos.DrawLine(WayPointsPos[i], WayPointsPos[NewPosNumber]);

		}
	}
}
