/*
 * Runs rounds of a node chain. Awake builds enough chained nodes for the longest waypoint list.
 * Each Play draws an unused list at random, shows one node per waypoint and sends the nodes toward
 * its positions, and the nodes link one after another until the last calls OnLinkComplete. That
 * schedules the next round after clearing the links, or, once the loop counter reaches zero, the
 * nodes' disappearance and the object's deactivation. The first round after enabling only arms the
 * counter, because its head node starts linking by itself once it has appeared.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MGElectroMatrix : MonoBehaviour {
    public Transform nodeContainer;
    public GameObject prefabNode;
    public MGWaypointList[] waypointLists;

    /// <summary>
    /// Counts rounds after the first: with 2 the counter goes 2, 1, 0 across three rounds, and the
    /// third ends in disabling. A negative value counts down away from zero, so the rounds repeat.
    /// </summary>
    public int loops = -1;
    int curLoops = -1;

    public float disableDelay = 6;
    public float lingerDelay = 4; 
    public float swapDelay = 3;
    MGWaypointList curList;
    List<MGWaypointList> curWPLists = new List<MGWaypointList>();
    List<MGElectroMatrix_Node> nodes = new List<MGElectroMatrix_Node>();
    
    public bool playOnEnable = true;
    bool isFirstTime = true;
    bool isPlaying;

    void Awake(){
        InitNodes();
    }
    void OnEnable(){
        isFirstTime = true;

        if (playOnEnable)
            Play();
    }
    void OnDisable(){
        isPlaying = false;
    }

    bool isInited;
    public void InitNodes(){
        if (isInited)
            return;

        isInited = true;
        int maxNode = 0;
        foreach (MGWaypointList wpList in waypointLists){
            if (maxNode < wpList.waypoints.Count)
                maxNode = wpList.waypoints.Count; 
        }

        // Each node points to the next one, and the last keeps nextNode null, which is where Link
        // reports completion to the owner.
        for (int i = 0; i < maxNode; i ++){
            nodes.Add( Instantiate(prefabNode).GetComponent<MGElectroMatrix_Node>() );
            nodes[i].transform.SetParent( nodeContainer );
            nodes[i].index = i;
            nodes[i].owner = this;
            if (i > 0){
                nodes[i-1].nextNode = nodes[i];
            }
            nodes[i].gameObject.SetActive(false);
        }
    }

    public void Play(){
        if (isPlaying || !isInited)
            return;

        isPlaying = true;
        SwapWaypoints();
        for (int i = 0; i < nodes.Count; i ++){
            if (i > curList.waypoints.Count - 1){
                nodes[i].gameObject.SetActive(false);
            } else {
                nodes[i].gameObject.SetActive(true);
            }
        }

        for (int i = 0; i < curList.waypoints.Count; i ++){
            nodes[i].targetPos = curList.waypoints[i].position;
        }

        if (isFirstTime){
            curLoops = loops;
        } else {
            curLoops --;
            StartCoroutine( DelayLinkNext() );
        }

        isFirstTime = false;
    }
    IEnumerator DelayLinkNext(){
        yield return new WaitForSeconds(0.7f);
        nodes[0].StartCoroutine( nodes[0].Link() );
    }

    public void SwapWaypoints(){
        // When every list has been drawn, the pool refills, so each list is drawn once per pass.
        if (curWPLists.Count == 0){
            curWPLists = new List<MGWaypointList>( waypointLists );
        }

        curList = curWPLists.GetRandomElement();
        curWPLists.Remove( curList );
    }

    public void OnLinkComplete(){
        StartCoroutine( DelaySwap() );
    }
    IEnumerator DelaySwap(){
        if (curLoops == 0){
            StartCoroutine( DelayDisable() );
            yield break;
        }

        yield return new WaitForSeconds(lingerDelay);
        foreach (MGElectroMatrix_Node node in nodes){
            if (node.gameObject.activeSelf){
                node.ClearLink();
            }
        }

        yield return new WaitForSeconds(swapDelay);
        isPlaying = false;
        Play();
    }

    IEnumerator DelayDisable(){
        yield return new WaitForSeconds(disableDelay);
        foreach (MGElectroMatrix_Node node in nodes){
            // Active nodes form a prefix of the chain, so the first inactive one ends the loop.
            if (!node.gameObject.activeSelf)
                break;

            node.Disappear();
        }

        yield return new WaitForSeconds(0.5f);
        gameObject.SetActive(false);
    }
}
