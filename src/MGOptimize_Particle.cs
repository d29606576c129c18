/*
 * Adjusts a particle system's emission rate-over-distance multiplier, or its max particle count
 * when useEmission is off, by one step every loopInterval seconds according to the frame rate
 * FPS_CSharp reports. Below minFrameRate the value steps down and above it the value steps up,
 * clamped to range each time; at exactly minFrameRate it stays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MGOptimize_Particle: MonoBehaviour
{
    public static int minFrameRate = 55;
    public float step = 0;
	public float loopInterval = 1;
	/// <summary>
	/// Value will be optimized within this range.
	/// FORMAT {MIN, MAX}
	/// </summary>
	public float[] range = new float[]{.1f, 1};
	public bool useEmission = true;
	
	private int stepI = 0;

    public ParticleSystem ps;
	
    private ParticleSystem.MainModule main;
    private ParticleSystem.EmissionModule emi;
	private int[] rangeI;
	void Awake()
	{
		if(FPS_CSharp.instance == null)
			FPS_CSharp.instance = Camera.main.gameObject.GetOrAddComponent<FPS_CSharp>(false);
		if (!useEmission)
		{
			rangeI = new int[2];
			// These are the rounded bounds for the particle count, so the default {.1, 1} becomes
			// {0, 1}.
			rangeI[0] = Mathf.RoundToInt(range[0]);
			rangeI[1] = Mathf.RoundToInt(range[1]);
		}
		// A zero step defaults to a tenth of the range: {.1, 1} gives 0.09, and stepI rounds that
		// up to 1.
		if (step == 0)
			step = (range[1] - range[0]) * 0.1f;
		if (stepI == 0)
			stepI = Mathf.CeilToInt((range[1] - range[0]) * 0.1f);

        if (ps == null)
			ps = GetComponent<ParticleSystem>();

	    if (ps != null)
	    {
	        main = ps.main;
	        emi = ps.emission;
            // When a particle system is found, loopInterval is replaced by its maximum start
            // lifetime.
            loopInterval = main.startLifetime.constantMax;
	    }
	}

    void OnEnable()
    {
        StartCoroutine(LoopOptimize());
    }

	IEnumerator LoopOptimize()
	{
		Optimize();
		yield return new WaitForSeconds(loopInterval);
		// Each pass starts a fresh coroutine after the wait, which keeps the loop going.
		StartCoroutine (LoopOptimize ());
	}

	/// <summary>
	/// Call to run optimize.
	/// </summary>
	public void Optimize()
	{
	    if (FPS_CSharp.instance != null)
	    {
			if (useEmission)
			{
				if (FPS_CSharp.instance.frameRate < minFrameRate && emi.rateOverDistanceMultiplier > range[0])
					emi.rateOverDistanceMultiplier = Mathf.Clamp(emi.rateOverDistanceMultiplier - step, range[0], range[1]);
				else if (FPS_CSharp.instance.frameRate > minFrameRate && emi.rateOverDistanceMultiplier < range[1])
					emi.rateOverDistanceMultiplier = Mathf.Clamp(emi.rateOverDistanceMultiplier + step, range[0], range[1]);
			}
			else
			{
				if (FPS_CSharp.instance.frameRate < minFrameRate && main.maxParticles > rangeI[0])
					main.maxParticles = Mathf.Clamp(main.maxParticles - stepI, rangeI[0], rangeI[1]);
				else if (FPS_CSharp.instance.frameRate > minFrameRate && main.maxParticles < rangeI[1])
					main.maxParticles = Mathf.Clamp(main.maxParticles + stepI, rangeI[0], rangeI[1]);
			}
		}
	}
}
