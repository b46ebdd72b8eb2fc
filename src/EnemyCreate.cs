/*
 * Spawns enemies at random spawn points in timed chains. EnemySpawn creates a random normal enemy
 * and, until 15 have spawned, starts SummonTimeFactory to wait and spawn again; EnemySpawnFast
 * does the same with the fast list and a limit of 30. When a chain reaches its limit it calls
 * GameManager.StartStageNum and resets its counter. sponSpeed scales every wait, and Speed8x or
 * Speed16x also spend diamonds and start a countdown. SponStop pauses a chain by waiting again
 * instead of spawning, and enemyReset turns a spawn call into a no-op, which ends that chain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyCreate : MonoBehaviour
{
    public static EnemyCreate instance;

    public GameObject[] enemy;
    public GameObject[] fastEnemy;

    public int enemyNum;

    public int StageLevel;

    public Transform[] spawnTransform;

    public int enemySpawnNum;
    public int fastenemySpawnNum;

    //스테이지 재시작
    public bool enemyReset;

    /// <summary>
    /// Base delay in seconds for the fast chain before sponSpeed scales it.
    /// </summary>
    public float SummonTime = 1f;

    /// <summary>
    /// Multiplier on every spawn delay: at 0.25 the normal 3 s wait becomes 0.75 s.
    /// </summary>
    public float sponSpeed;

    public UnityEngine.UI.Text speedText;

    public GameObject speedBonusTime;

    /// <summary>
    /// Seconds counted so far in boosted mode.
    /// </summary>
    public int SpeedCount;

    public bool SponStop;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

	// Use this for initialization
	void Start () {
	}
	
    public void Speed1x()
    {
        sponSpeed = 1f;
    }

    public void Speed2x()
    {
        sponSpeed = 0.5f;
    }

    public void Speed4x()
    {
        sponSpeed = 0.25f;
    }

    public void Speed8x()
    {
        sponSpeed = 0.125f;
        UpgradeManager.instance.DiaDown(10);
        speedBonusTime.SetActive(true);
        StartCoroutine(SpeedTime());
        speedText.text = "8x";
    }

    /// <summary>
    /// Adds one, waits a second, then shows 301 − SpeedCount, so the first tick shows 300. Once the
    /// count reaches 301, speed goes back to 1x and the counter is reset to 0 before the 303 text
    /// is computed; otherwise the coroutine starts itself again.
    /// </summary>
    IEnumerator SpeedTime()
    {
        SpeedCount++;
        yield return new WaitForSeconds(1f);

        int secondsLeft = 301 - SpeedCount;

        EventUnitManager.instance.Speed8XTimeText.text = secondsLeft.ToString("F0");
        EventUnitManager.instance.Speed16XTimeText.text = secondsLeft.ToString("F0");

        EventUnitManager.instance.Speed8XTimeINGameText.text = secondsLeft.ToString("F0");

        if (SpeedCount >= 301)
        {

            sponSpeed = 1f;
            SpeedCount = 0;
            speedBonusTime.SetActive(false);


            int maxTime = 303 - SpeedCount;

            EventUnitManager.instance.Speed8XTimeText.text = maxTime.ToString("F0");
            EventUnitManager.instance.Speed16XTimeText.text = maxTime.ToString("F0");

            EventUnitManager.instance.Speed8XTimeINGameText.text = maxTime.ToString("F0");

        }
        else
        {
            StartCoroutine(SpeedTime());
        }
    }

    public void Speed16x()
    {
        sponSpeed = 0.0625f;
        UpgradeManager.instance.DiaDown(20);
        speedBonusTime.SetActive(true);
        StartCoroutine(SpeedTime());
        speedText.text = "16x";
    }

    void FixedUpdate ()
    {
       
    }

    IEnumerator SummonTimeFactory()
    {
        yield return new WaitForSeconds(3f * sponSpeed);

        // While stopped, the coroutine just waits again, so spawning resumes once SponStop is
        // cleared.
        if (SponStop == false)
        {
            EnemySpawn();
            
        }
        else
        {
            StartCoroutine(SummonTimeFactory());
        }
    }


    public void EnemySpawn()
    {
        if (enemyReset == false)
        {
            // Random.Range with ints excludes the maximum, so any index is valid as long as the
            // array has at least one entry.
            int randomEnemy = Random.Range(0, enemy.Length);

            GameObject go = Instantiate(enemy[randomEnemy]);

            int randomSpawn = Random.Range(0, spawnTransform.Length);

            go.transform.position = spawnTransform[randomSpawn].position;

            // Adds jitter of up to ±0.25 in x and ±0.1 in y. Assigning a Vector2 sets z to 0.
            float randomPosX = Random.Range(-0.25f, 0.25f);

            float randomPosY = Random.Range(-0.1f, 0.1f);

            go.transform.position = new Vector2(go.transform.position.x + randomPosX, go.transform.position.y + randomPosY);

            enemySpawnNum++;

            // The count rises before the check, so spawns 1 to 14 schedule the next one and the
            // 15th ends the chain.
            if (enemySpawnNum < 15)
                StartCoroutine(SummonTimeFactory());

            if (enemySpawnNum >= 15)
            {

                GameManager.instance.StartStageNum();

                enemySpawnNum = 0;
            }

        }


    }

    IEnumerator SummonTimeFactoryFast()
    {

        // These are separate ifs, so the highest passing threshold wins: stage 25 gives 0.6.
        // Stages of 10 or below leave SummonTime as it already is.
        if (GameManager.instance.StageLevel > 10)
        {
            SummonTime = 0.8f;
        }

        if (GameManager.instance.StageLevel > 20)
        {
            SummonTime = 0.6f;
        }

        if (GameManager.instance.StageLevel > 30)
        {
            SummonTime = 0.4f;
        }

        if (GameManager.instance.StageLevel > 40)
        {
            SummonTime = 0.2f;
        }




        yield return new WaitForSeconds(SummonTime * sponSpeed);

        

        if (SponStop == false)
        {
            EnemySpawnFast();

        }
        else
        {
            StartCoroutine(SummonTimeFactoryFast());
        }
    }

    public void EnemySpawnFast()
    {
        if (enemyReset == false)
        {
            int randomEnemy = Random.Range(0, fastEnemy.Length);

            GameObject go = Instantiate(fastEnemy[randomEnemy]);

            int randomSpawn = Random.Range(0, spawnTransform.Length);

            // Fast enemies are placed exactly on the spawn point, with no jitter.
            go.transform.position = spawnTransform[randomSpawn].position;



            fastenemySpawnNum++;

            // Spawns 1 to 29 schedule the next one, and the 30th ends the chain.
            if (fastenemySpawnNum < 30)
                StartCoroutine(SummonTimeFactoryFast());

            if (fastenemySpawnNum >= 30)
            {

                GameManager.instance.StartStageNum();

                fastenemySpawnNum = 0;
            }

        }


    }
}
