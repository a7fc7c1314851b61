/*
 * Spawns short-lived, tinted rider-death markers from riderDeadPrefab and keeps a list of them.
 * Each marker destroys itself after 0.4 seconds, which leaves destroyed entries in the list; a
 * coroutine started on enable prunes them every 5 seconds, and enabling also destroys and clears
 * anything still listed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TempElementsManager : MonoBehaviour
{
    private static TempElementsManager _instance;
    public List<GameObject> listGameObjects = new List<GameObject>();

    IEnumerator coroutineIRemoveMissingElements;

   public  GameObject riderDeadPrefab;

    public static TempElementsManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<TempElementsManager>();
            }
            return _instance;
        }
    }
    void Awake()
    {
        _instance = this;
    }

    private void OnEnable()
    {
        RemoveAll();
        StartCoroutine_IRemoveMissingElements();
    }
    public void StartCoroutine_IRemoveMissingElements()
    {
        // The earlier loop is stopped first, so repeated calls never leave two pruning loops
        // running.
        if (coroutineIRemoveMissingElements != null)
        {
            StopCoroutine(coroutineIRemoveMissingElements);
        }
        coroutineIRemoveMissingElements = IRemoveMissingElements();
        StartCoroutine(coroutineIRemoveMissingElements);
    }
    public void SpawnInPosiotion(Vector2 position, Color color)
    {
        GameObject go = Instantiate<GameObject>(riderDeadPrefab);
        go.transform.parent = transform;
        go.transform.position = position;
        go.transform.Rotate(Vector3.forward, Random.Range(-180.0f, 180.0f));
        SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
        sr.color = color;
        listGameObjects.Add(go);
        // The marker is listed before its timed destroy, so RemoveAll can still remove it early.
        Destroy(go, 0.4f);
    }
    public void RemoveAll()
    {
        for (int i = 0; i < listGameObjects.Count; i++)
        {
            Destroy(listGameObjects[i]);
        }
        listGameObjects.Clear();
    }
    public void RemoveMissingElements()
    {
        // Unity's overloaded == treats destroyed objects as null, so this drops markers that have
        // already expired.
        listGameObjects.RemoveAll(item => item == null);
    }
    public IEnumerator IRemoveMissingElements()
    {
        while (true)
        {
            yield return new WaitForSeconds(5);
            RemoveMissingElements();
        }
    }
}
