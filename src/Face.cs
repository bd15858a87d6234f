using UnityEngine;

/// <summary>
/// The face on a fighter's head: a nose bleed that grows with damage and fades, and a mouth that
/// opens while the fighter makes a noise.
/// </summary>
public class Face : MonoBehaviour {

	public ParticleSystem noseBleedParticles;
	public Transform mouth;

	/// <summary>
	/// Nose-bleed particles per second; CharacterStats adds 50 for each point of damage.
	/// </summary>
	[HideInInspector]
	public float noseBleed;

	float noseBleedFade = 10f;
	float mouthOpenScale = 3f;
	float noiseEndTime;
	Vector3 mouthScale;

	void Awake()
	{
		if(mouth)
		{
			mouthScale = mouth.localScale;
		}
	}

	void Update()
	{
		noseBleed = Mathf.MoveTowards(noseBleed, 0, Time.deltaTime * noseBleedFade);
		if(noseBleedParticles)
		{
			noseBleedParticles.emissionRate = noseBleed;
		}
		if(mouth)
		{
			mouth.localScale = Time.time < noiseEndTime ? new Vector3(mouthScale.x, mouthScale.y * mouthOpenScale, mouthScale.z) : mouthScale;
		}
	}

	/// <summary>
	/// Without interrupt, a noise still playing is not cut short.
	/// </summary>
	public void MakeNoise(float seconds, bool interrupt)
	{
		if(interrupt || Time.time >= noiseEndTime)
		{
			noiseEndTime = Time.time + seconds;
		}
	}
}
