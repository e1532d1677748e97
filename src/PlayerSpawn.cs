/*
 * Records this object's starting position for GameSaver in Awake. After each scene load it moves
 * the object to a SpawnPoint, if one is found.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerSpawn : MonoBehaviour
{
    void Awake()
    {
        GameSaver.SceneSpawnPosition = transform.position;
    }

    void OnEnable()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Takes any one SpawnPoint; with several in a scene, which one is used is not defined.
        var point = Object.FindAnyObjectByType<SpawnPoint>();
        if (point != null)
        {
            transform.position = point.transform.position;
        }
    }
}
