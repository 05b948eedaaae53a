using System;
using UnityEngine;
using Random = UnityEngine.Random;

[RequireComponent(typeof(Collider))]
public class BuildingController : MonoBehaviour {

	public LevelTaskType objectType = LevelTaskType.Buildings;
	public int scoreValue = 30;
	public float hitPoints = 1f;
	public String destroySound = String.Empty;


	public GameObject lights;


	public BuildingStruct[] buildingParts;


	private Vector3 torqueVector;
	private Collider  myCollider;
	private SoundManager soundManager;

	void Start ()
	{
		soundManager = SoundManager.Instance;
		myCollider = gameObject.GetComponent<Collider>();


		//Turn off material emission by day, turn off broken mesh and fires
		foreach (BuildingStruct buildingStruct in buildingParts)
		{

			if( LevelManager.Instance.GetCurrentLevel().dayTime == DayNightTime.Day )
			{
				var buildingMeshRenderer = buildingStruct.buildingMesh.GetComponent<Renderer>();
				if (buildingMeshRenderer != null)
				{
					foreach (Material m in buildingMeshRenderer.materials)
					{
#if UNITY_EDITOR
						if (UnityEditor.EditorApplication.isPlaying)
							m.SetFloat("_EmissionStrength", 0f);
						else
						  m.DisableKeyword("_EMISSION");
#else
						m.SetFloat("_EmissionStrength", 0f);
#endif
					}
				}
			}

			if (buildingStruct.brokenMesh)
			{
				buildingStruct.brokenMesh.SetActive(false);
			}

			if (buildingStruct.buildingFX)
			{
				buildingStruct.buildingFX.SetActive(false);
			}
		}


		if (lights != null)
		{
			if (LevelManager.Instance.GetCurrentLevel().dayTime == DayNightTime.Night)
				lights.SetActive(true);
			else
				lights.SetActive(false);
		}

		torqueVector = new Vector3();
	}

	public bool IsAlive()
	{
		return hitPoints > 0;
	}

	public bool IsLowBuilding()
	{
		return hitPoints <= 1;
	}

	public void HandleUpdate(float hitAmount, Vector3 gVector = new Vector3())
	{
		//calculate hit amount
		hitPoints -= hitAmount;

		soundManager.Play("Building_Crash" + Random.Range(0, 2));

		if (lights != null)
		{
			lights.SetActive(false);
		}


		//type of hit

		if (!IsAlive())  //Explode
		{
			// sound
			if (destroySound != string.Empty)
			{
				soundManager.Play(destroySound);
			}

			LevelManager.Instance.OnCrashed(objectType);

			//Turn off collider, we dont want physical interaction with dead building
			myCollider.enabled = false;
			SpawnBonuses();
			
		}

		gVector.y = 2.0f;
		gVector = gVector.normalized * 250;



		foreach (BuildingStruct buildingStruct in buildingParts)
		{

			if (buildingStruct.hpTrigger >= hitPoints)
			{
				if (buildingStruct.buildingFX)
				{
					buildingStruct.buildingFX.SetActive(true);
					Destroy(buildingStruct.buildingFX, 8.0f);
				}

				if (buildingStruct.buildingMesh)
				{
					buildingStruct.buildingMesh.SetActive(false);
					Destroy(buildingStruct.buildingMesh, 3.0f);
				}

				

				if (buildingStruct.brokenMesh)
				{
					buildingStruct.brokenMesh.SetActive(true);

					Rigidbody[] rbs = buildingStruct.brokenMesh.GetComponentsInChildren<Rigidbody>();

					foreach (Rigidbody rb in rbs)
					{
						rb.AddForce(gVector);

						torqueVector.x = Random.Range(-200, 200);
						torqueVector.y = Random.Range(-200, 200);
						torqueVector.z = Random.Range(-200, 200);
						rb.AddTorque(torqueVector);
					}
				}
			}
			
		}
	}


	public void SpawnBonuses()
	{
		// Calculate spawn position
		// basically - the building's position on ground.
		Vector3 spawnPosition = transform.position;
		Vector3 monsterPosition =
			GameObject.FindGameObjectWithTag("Godzilla").transform.position;
		BoxCollider buildingCollider = GetComponent<BoxCollider>();

		if (buildingCollider)
		{
			Vector3 localSpawnPositionOffset = transform.rotation * buildingCollider.center;
			spawnPosition += localSpawnPositionOffset;

			// Zero Y component first
			spawnPosition.y = 0;
			// Then set it to godzilla's
			spawnPosition.y = monsterPosition.y;
		}

		PlayerColliderScript playerColliderScript =
			FindObjectOfType<PlayerColliderScript>();

		Instantiate(playerColliderScript.radiationBonusPrefab, 
			spawnPosition, 
			Quaternion.identity);

		float bonusSpawnRate = Random.Range(0.0001f, 1f);

		if (bonusSpawnRate <= LevelManager.Instance.rageBonusSpawnProbability)
		{
			spawnPosition.y = monsterPosition.y + 0.6f;
			Instantiate(playerColliderScript.rageBonusPrefab,
				spawnPosition,
				Quaternion.identity);
		}
	}
}
