/*
 * Handles the player's contact with buildings and utilities, the rage timer, the attack animation
 * state and the score, rage and coin labels. Outside rage, touching a building adds it to a
 * contact list and starts an attack animation. Animation events later call OnAttackFinish or
 * DelayAttackFinish, which damage every listed building and pick the next attack. During rage,
 * buildings take a heavy hit at once and are scored immediately. The Animator reads IsAttacking
 * and RageTime every frame, and the rage count is stored in PersistentDataManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerColliderScript : MonoBehaviour
{
    /// <summary>
    /// Seconds of rage left; 0 means rage is off.
    /// </summary>
    public float rageTime;
    public UIIngameController uiController;
    private Button rageButton;
    private Text coinsText;
    private Text scoreText;
    public GameObject spawnPoint; // Initial player position

    public GameObject radiationBonusPrefab;
    public GameObject rageBonusPrefab;

    private SoundManager soundManager;

    private Animator m_Animator;       // Aimation player
    private bool m_IsAttacking;        // State of attack is on or not
    /// <summary>
    /// Holds each building once, and dead buildings are removed after each attack finishes.
    /// </summary>
    private List<BuildingController> m_collidedWith; // Buildings that are in contact with player
    /// <summary>
    /// Kept only for this session; it is never written to persistent data.
    /// </summary>
    private int m_Score;               // Current score of the user

    void Start()
    {
        soundManager = SoundManager.Instance;

        if (uiController != null)
        {
            rageButton = uiController.rageButton;
            coinsText = uiController.coinsText;
            scoreText = uiController.scoreText;
        }
        else
        {
            Debug.LogWarning("UIIngameController is not set in Player");
        }

        m_Animator = GetComponent<Animator>();
        m_IsAttacking = false;
        m_collidedWith = new List<BuildingController>(10);

        if (spawnPoint != null)
        {
            Vector3 spawnPointPosition = spawnPoint.transform.position;
            // Integer Random.Range excludes the upper bound, so the offset is -5 to 4 units.
            spawnPointPosition.x += Random.Range(-5, 5);
            transform.position = spawnPointPosition;
        }
        StartCoroutine(LateStart(0.1f));
    }

    IEnumerator LateStart(float waitTime)
    {
        // The coin and rage labels are filled after a 0.1 second delay rather than in Start.
        yield return new WaitForSeconds(waitTime);
        UpdateCoins();
        UpdateRageButton();
    }

    private void Update()
    {
        if (rageTime > 0)
        {
            rageTime -= Time.deltaTime;
            // Clamped so the Animator never receives a negative RageTime.
            if (rageTime < 0)
            {
                rageTime = 0f;
            }
            // Buildings touched before rage started are hit with rage damage on the first rage
            // frame and then dropped from the list.
            if (m_IsAttacking)
            {
                m_IsAttacking = false;
                foreach (var itemController in m_collidedWith)
                {
                    HandleRageCollision(itemController);
                }
                m_collidedWith.Clear();
            }
        }
        m_Animator.SetBool("IsAttacking", m_IsAttacking);
        m_Animator.SetFloat("RageTime", rageTime);
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Building"))
        {
            //Collision with buildings processing
            BuildingController buildingController = collision.gameObject.GetComponent<BuildingController>();
            if (buildingController == null)
            {
                Debug.Log("No BuildingController component on building " + collision.gameObject.name);
                return;
            }
            // During rage a building is hit at once and never joins the contact list.
            if (rageTime > 0)
            {
                HandleRageCollision(buildingController);
            }
            else if (!m_collidedWith.Contains(buildingController))
            {
                m_collidedWith.Add(buildingController);
                m_IsAttacking = true;
                ApplyRandomAttackType(buildingController);
            }
        }
        else if (collision.gameObject.CompareTag("Utility"))
        {
            UtilityController utilityController = collision.gameObject.GetComponent<UtilityController>();
            // Utilities add their score on each collision enter.
            m_Score += utilityController.scoreValue;
            UpdateScore();
        }
    }

    private void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject.CompareTag("Building"))
        {
            BuildingController buildingController = collision.gameObject.GetComponent<BuildingController>();
            if (buildingController != null)
            {
                m_collidedWith.Remove(buildingController);
            }
            // The attack stops only when the last listed building has been left.
            if (m_collidedWith.Count == 0)
            {
                m_IsAttacking = false;
            }
        }
    }

    public void ApplyRandomAttackType(BuildingController controller)
    {
        if (controller != null && !controller.IsLowBuilding())
        {
            // Integer Random.Range excludes the max, so tall buildings get attack 1 or 2, and low
            // buildings or a null controller get 3 or 4.
            m_Animator.SetInteger("AttackType", Random.Range(1, 3));
        }
        else
        {
            m_Animator.SetInteger("AttackType", Random.Range(3, 5));
        }
    }

    //Attack animation events
    public void DelayAttackFinish(int attack, float delay)
    {
        StartCoroutine(WaitAndFinishAttack(attack, delay));
    }

    IEnumerator WaitAndFinishAttack(int attack, float delay)
    {
        yield return new WaitForSeconds(delay);
        OnAttackFinish(attack);
    }

    public void OnAttackFinish(int attack)
    {
        BuildingController currentAttackedController = null;
        // Every living listed building takes a hit of 1 pushed along the player's forward, and any
        // building not alive afterwards adds its score.
        foreach (var itemController in m_collidedWith)
        {
            if (itemController.IsAlive())
            {
                itemController.HandleUpdate(1f, transform.forward);
            }
            if (!itemController.IsAlive())
            {
                m_Score += itemController.scoreValue;
                UpdateScore();
            }
            else
            {
                // If several buildings survive, the last one in the list decides the next attack
                // type.
                currentAttackedController = itemController;
            }
        }

        // Runs after the loop, because removing items inside the foreach would throw.
        m_collidedWith.RemoveAll(item => item.IsAlive() == false);

        if (currentAttackedController != null)
        {
            ApplyRandomAttackType(currentAttackedController);
        }
        else
        {
            m_IsAttacking = false;
        }
    }

    // Rage handling

    public void GoRage()
    {
        if (PersistentDataManager.Instance.rageCount > 0)
        {
            soundManager.Play("Godzilla_Rage");
            // Starting rage grants 6 seconds and extending it grants 5, so with 2 seconds left
            // GoRage makes it 7.
            float duration = rageTime <= 0 ? 6f : 5f;
            rageTime += duration;
            // The count changes in memory and reaches the file on the next Save.
            PersistentDataManager.Instance.rageCount--;
            UpdateRageButton();
        }
        else
        {
            // With no rage left, opens the shop on its first tab instead.
            uiController.uiShop.Show();
            uiController.uiShop.tabSelector.ChangeTab(0);
        }
    }

    public void UpdateRageButton()
    {
        if (rageButton == null)
        {
            return;
        }

        // Expects a child named Count under the button's first child; without it nothing changes.
        Transform rageCountTransform = rageButton.transform.GetChild(0).Find("Count");
        if (rageCountTransform != null)
        {
            Text countText = rageCountTransform.GetComponent<Text>();
            // Shows + when no rage is left, and the count otherwise.
            countText.text = "+";
            if (PersistentDataManager.Instance.rageCount > 0)
            {
                countText.text = PersistentDataManager.Instance.rageCount.ToString();
            }
        }
    }

    public void UpdateCoins()
    {
        if (coinsText != null)
        {
            coinsText.text = PersistentDataManager.Instance.coinCount.ToString();
        }
    }

    public void UpdateScore()
    {
        if (scoreText != null)
        {
            scoreText.text = "Score: " + m_Score.ToString();
        }
    }

    private void HandleRageCollision(BuildingController buildingController)
    {
        if (buildingController != null)
        {
            // Rage damage is 10 with no push direction, and the building's score is added at once.
            buildingController.HandleUpdate(10f, Vector3.zero);
            m_Score += buildingController.scoreValue;
            UpdateScore();
        }
    }

    public void PlayFootstepSound(int foot)
    {
        // Appends foot to the sound name, so foot 1 plays the name ending in Footstep1.
        soundManager.Play("Godzilla_Footstep" + foot.ToString());
    }
}
