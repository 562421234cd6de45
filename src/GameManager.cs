/*
 * Runs a level as a series of enemy waves read from a comma-separated text resource. When the
 * camera passes distanceCreate, the next wave spawns and further spawning waits. Enemies report
 * deaths through CheckList, which advances the wave and re-enables spawning. After the last wave a
 * _dich object is placed, and passing the next mark calls the player's win.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour {

    void Awake()
    {
        // Set in Awake so enemies can reach it from their own Start or hit.
        Instance = this;
    }
    public int indexEnemy;
    public static GameManager Instance;
    public int countMap;
    public int indexCurentMap;
    public GameObject[] Enemy;
    // Use this for initialization
    void Start () {
        Time.timeScale = 1;
        // Wave counts begin at entry 2, after the two header values.
        indexCurentMap = 2;

        distanceCreate = 10;
        isMoveCam = true;
        ReadMap();
    }
    private string[] _data;
    void ReadMap()
    {
        TextAsset reader = Resources.Load("map"+MenuControl.indexmap)as TextAsset;
        // Entry 0 is countMap, entry 1 is how many prefabs in Enemy to draw from, and entries from
        // 2 on hold each wave's enemy count.
        _data=reader.text.Split(',');
        countMap = System.Convert.ToInt32(_data[0]);
        indexEnemy = System.Convert.ToInt32(_data[1]);
    }
    float distanceCreate;
    public int countCurrentEnemy;
    public bool isMoveCam;
    // Update is called once per frame
    void Update () {
        if (isMoveCam)
        {

            if (Camera.main.transform.position.x > distanceCreate)
            {
                if(indexCurentMap<=countMap)
                {
                    StartCoroutine(CreateMap());
                }
                else
                {
                    isMoveCam = false;

                    
                        distanceCreate += 10;
                        PlayerControl.Instance.winCall();
                   
                }
            }

        }
	}
    IEnumerator CreateMap()
    {
        isMoveCam = false;

        distanceCreate += 10;
        for (int i = 0; i < System.Convert.ToInt32(_data[indexCurentMap]); i++)
        {
            yield return new WaitForSeconds(Random.Range(0.1f, 0.5f));
            // The int overload of Random.Range excludes indexEnemy, so only the first indexEnemy
            // prefabs are used.
            GameObject enemy = Instantiate(Enemy[Random.Range(0, indexEnemy)]);
            enemy.transform.position = new Vector3(Camera.main.transform.position.x + 8 - Random.Range(0, 2) *16, Random.Range(-3.2f, -0.4f));
        }
    }
    public void CheckList()
    {
        countCurrentEnemy++;
        if (countCurrentEnemy >= System.Convert.ToInt32(_data[indexCurentMap]) && indexCurentMap < countMap + 1)
        {
            indexCurentMap++;
            isMoveCam = true;
            countCurrentEnemy = 0;
            // With countMap 4, clearing the wave at entry 3 makes the index 4, which is bumped to
            // 5 and places _dich; later the camera check finds 5 > 4 and calls winCall.
            if(indexCurentMap==countMap)
            {
                indexCurentMap++;
                Instantiate(_dich, new Vector3(distanceCreate, 1, 1), Quaternion.identity);
            }
        }
    }
    public GameObject _dich;

}
