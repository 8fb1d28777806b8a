/*
 * Awake makes initialSize inactive clones. Spawn hands out the first inactive entry of
 * poolObjects, cloning another only when none is free, then places it, activates it and raises
 * OnGameobjectSpawned. Unspawn deactivates the object, reparents it here and raises
 * OnGameobjectUnspawned, so a later Spawn can pick it again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//Pool de clones de un prefab: quedan inactivos bajo este objeto y se reutilizan
public class GameObjectPool : MonoBehaviour
{
    public string poolName;
    public GameObjectPoolData.TypeOfPool type;
    public GameObject prefab;
    public int initialSize;

    [HideInInspector]
    public List<GameObject> poolObjects = new List<GameObject>();

    public Action<GameObject> OnGameobjectSpawned;
    public Action<GameObject> OnGameobjectUnspawned;

    void Awake()
    {
        for (int i = 0; i < initialSize; i++)
        {
            CreateObject();
        }
    }

    GameObject CreateObject()
    {
        //Clonamos el prefab inactivo para que no reciba Awake/OnEnable hasta el primer Spawn
        bool prefabActive = prefab.activeSelf;
        prefab.SetActive(false);
        GameObject go = Instantiate(prefab, transform);
        prefab.SetActive(prefabActive);

        go.name = prefab.name;
        poolObjects.Add(go);
        return go;
    }

    public GameObject Spawn()
    {
        return Spawn(transform.position);
    }

    public GameObject Spawn(Vector3 position)
    {
        // Destroyed clones compare equal to null in Unity, so they are skipped here but stay in
        // the list.
        GameObject go = poolObjects.Find(x => x != null && !x.activeSelf);
        if (go == null)
        {
            go = CreateObject();
        }

        go.transform.position = position;
        go.SetActive(true);

        if (OnGameobjectSpawned != null)
            OnGameobjectSpawned(go);

        return go;
    }

    public void Unspawn(GameObject go)
    {
        go.SetActive(false);
        go.transform.SetParent(transform);

        if (OnGameobjectUnspawned != null)
            OnGameobjectUnspawned(go);
    }
}
