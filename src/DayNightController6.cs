using System.Collections;
using UnityEngine;

/// <summary>
/// Runs the sun, ambient light, fog and city lights in one of three modes saved under
/// "TimeSettings": 0 fixed day, 1 fixed night, 2 running cycle.
/// </summary>
public class DayNightController6 : MonoBehaviour 
{ 
	public Light sun; // Sun directional light
	private Transform SunT;

	[HideInInspector] public float SunIntensity;
	[HideInInspector] public float EnviorenmentIntensity = 0.8f;

	[HideInInspector] public int secondsInFullDay = 1200; // Seconds for a full day cycle
	[Range(0,1)] public float currentTimeOfDay = 0.13f; // Current time in 0 to 1 format. 0 = midnight , 0.5 = noon

	[HideInInspector] private float timeMultiplier = 1f; // Time multiplier. 2 = double speed , 0.5 = half speed



	// Lights
	public Transform AllAICarRoutesObject; // To track how many roads there are, to present to the player how far they are
	public GameObject AllCityLightsObject; // Night Time City lights object!

	public Transform AllTreesObject; // Used to set the emission colors of the trees
	private Material[] AllTrees; // Array of all trees, used to set the emission colors of the trees

	private bool NightActive, DayActive; // Used to know if the settings are active

	void Start()
	{
		// Fog Settings
		RenderSettings.fog = true;
		RenderSettings.fogMode = FogMode.ExponentialSquared;
		RenderSettings.fogDensity = 0.002f;
		EnviorenmentIntensity = RenderSettings.ambientIntensity;

		//Extract sun transform component
		SunT = sun.transform;

		//Collect the materials of the trees, for their emission colors
		Renderer[] TreeRenderers = AllTreesObject.gameObject.GetComponentsInChildren<Renderer>();
		AllTrees = new Material[TreeRenderers.Length];
		for (int i = 0; i < TreeRenderers.Length; i++)
		{
			AllTrees[i] = TreeRenderers[i].material;
		}

		//sets the intensity values of lights on trees and the sun etc; no mode ran before the start (-1),
		//so the saved cycle time is loaded, not overwritten
		ChangeTimeSettings (-1, PlayerPrefs.GetInt ("TimeSettings", 0));
	}

    void UpdateSun()
	{
		// This is the actual code that changes the game's day time (sun).
		SunT.localRotation = Quaternion.Euler((currentTimeOfDay * 360f), 60f, 0f);
		sun.intensity = SunIntensity;
		RenderSettings.ambientIntensity = EnviorenmentIntensity;
	}

	IEnumerator StartWork()
	{
		while (true)
		{
			// Ramp step per frame. With a 1200 s day this is deltaTime/150, so a full 0 to 1 ramp
			// takes about 150 s.
			float changeSpeed = ((Time.deltaTime/secondsInFullDay)*8);

			// Will update the sun every frame
			UpdateSun ();

			// Add to current time status in real time the real seconds * by the timemultiplier which is by default set to 1
			currentTimeOfDay += (Time.deltaTime / secondsInFullDay) * timeMultiplier;

			/// SUN INTENSITY NOTICE were examining the step change per frame x by the total number of frames in order to ensure 
			/// that the step fade (change in sun intensity) is consitant regardless of which fram cap the user is using.

			if (currentTimeOfDay >= 1)
			{ // If the current reading is 1 (That is equal to a value of 0 for the day time loop)
				// Wraps back to midnight; any overshoot past 1 is dropped.
				currentTimeOfDay = 0; // reset it to 0 which is equal to midnight again.
			}

			//STARTS RAMPING UP THE SUN
			if ((currentTimeOfDay < 0.12f))
			{
				// Ramp-up covers the first 0.12 of the day. The sun may pass 1 by one step, and
				// the day phase sets it back to 1.
				if (SunIntensity < 1f)
				{
					SunIntensity += changeSpeed;
				}

				// Ambient moves by a fixed 0.01 per frame, not per second.
				if(EnviorenmentIntensity < 0.8f)
					EnviorenmentIntensity += 0.01f;

				// Day settings run once on entering the ramp; the flag keeps them from repeating
				// every frame.
				if (!DayActive)
				{
					DoDaySettings();
				}
			}

			//During the day
			else if ((currentTimeOfDay >= 0.12f) && (currentTimeOfDay <= 0.38f))
			{
				//RELINFORCE, MAKE SURE IT IS AT 100% FOR GOOD MEASURE
				if (SunIntensity != 1f)
				{
					SunIntensity = 1f;
				}
			}

			//STARTS RAMPING DOWN THE SUN LIGHT
			else if ((currentTimeOfDay > 0.38f) && (currentTimeOfDay <= 0.5f))
			{
				// Ramp-down runs from 0.38 to 0.5. It may step below 0, and the night phase sets
				// it back to 0.
				if (SunIntensity > 0f)
				{
					SunIntensity -= changeSpeed;
				}
			}

			//NIGHT
			else if ((currentTimeOfDay > 0.5f))
			{
				//RELINFORCE, MAKE SURE IT IS AT 0% FOR GOOD MEASURE
				if (SunIntensity != 0f)
				{
					SunIntensity = 0;
				}

				//RAMPS DOWN ENVIRONMENT LIGHT
				if (EnviorenmentIntensity > 0.4f)
					EnviorenmentIntensity -= 0.01f;

				// Night settings run once per night, as the day settings do.
				if (!NightActive)
				{
					DoNightSettings();
				}
			}

			yield return null;
		}
	}

	/// <summary>
	/// DayActive and NightActive are always set opposite, so each switch runs only once per change.
	/// </summary>
	private void DoNightSettings()
	{
		// To stop it from being ran multiple times
		if (NightActive)
			return;

		DayActive = false;
		NightActive = true;

		//Set The City Lights
		AllCityLightsObject.SetActive(true);

		//Change Emission of trees				
		Color32 NewEmissionColor = new Color(0.1f, 0.1f, 0.1f, 0f);
		foreach (Material item in AllTrees)
		{
			item.SetColor("_Emission", NewEmissionColor);
		}

		//Change Fog to night colors
		RenderSettings.fogColor = new Color32(29, 29, 29, 255);
	}

	private void DoDaySettings()
    {
		// To stop it from being ran multiple times
		if (DayActive)
			return;

		NightActive = false;
		DayActive = true;

		//Set The City Lights
		AllCityLightsObject.SetActive(false);

		//Change Emission of trees				
		Color32 NewEmissionColor = new Color(0.34f, 0.34f, 0.34f, 0f);
		foreach (Material item in AllTrees)
		{
			item.SetColor("_Emission", NewEmissionColor);
		}

		//Change Fog  to day colors
		RenderSettings.fogColor = new Color32(210, 246, 255, 255);
	}

	/// <summary>
	/// Switches between day, night and the running day/night cycle
	/// </summary>
	/// <param name="PreviousTimeSetting"></param>
	/// <param name="NewTimeSetting"></param>
	public void ChangeTimeSettings(int PreviousTimeSetting, int NewTimeSetting)
    {
		// First we save any variables from the previous time setting
		StopAllCoroutines();

		// The running cycle's state is saved only when leaving mode 2, so returning to it resumes
		// where it stopped.
		if (PreviousTimeSetting == 2)
			SaveAllTimeSettings();

		// Saved before being applied. A value other than 0, 1 or 2 only stops the cycle.
		PlayerPrefs.SetInt("TimeSettings", NewTimeSetting);

		// Then we set all the relevant variables to what they should be
		// IF IS_DAY
		if (NewTimeSetting == 0)
		{
            // Fixed day puts the sun at 0.14 of the cycle, about 50 degrees.
            SunT.localRotation = Quaternion.Euler((0.14f * 360f), 70f, 0f);
            sun.intensity = 1f;
			RenderSettings.ambientIntensity = 0.8f;

			DoDaySettings();
		}
		// IF IS NIGHT
		else if (NewTimeSetting == 1)
		{
			// Fixed night uses 0.53 of the cycle, about 191 degrees, so the light points up from
			// below.
			SunT.localRotation = Quaternion.Euler((0.53f * 360f), 0f, 0f);
			sun.intensity = 0f;
			RenderSettings.ambientIntensity = 0.4f;

			DoNightSettings();
		}
		// IF IS Relative To Time
		else if (NewTimeSetting == 2)
		{
			// Loaded before the coroutine starts so its first frame uses the saved time.
			LoadAllTimeSettings();

			// StopAllCoroutines above ends any earlier cycle, so only one runs.
			StartCoroutine(StartWork());
		}
    }

	public void SaveAllTimeSettings()
	{
		PlayerPrefs.SetFloat("CurrDayTime", currentTimeOfDay);
		PlayerPrefs.SetFloat("CurrSunIntensity", SunIntensity);
		PlayerPrefs.SetFloat("CurrEnviorenmentIntensity", EnviorenmentIntensity);
	}

	void LoadAllTimeSettings()
    {
		// First-run defaults: 0.13 of the day, full sun, ambient 0.4.
		currentTimeOfDay = PlayerPrefs.GetFloat("CurrDayTime", 0.13f);
		SunIntensity = PlayerPrefs.GetFloat("CurrSunIntensity", 1f);
		EnviorenmentIntensity = PlayerPrefs.GetFloat("CurrEnviorenmentIntensity", 0.4f);


		// Exactly 0.5 counts as day; anything later gets night settings.
		if (currentTimeOfDay <= 0.5f)
		{
			//Change Emission of trees				
			DoDaySettings();

			return;
		}
		else if (currentTimeOfDay > 0.5f)
		{
			DoNightSettings();

			return;
		}
	}
}
