/*
 * Serializable data for one patrol stop: position, pause time, a root flag, a layer and triggers
 * to run on arrival.
 */
using System;
using System.Xml.Schema;
using DorteVan;
using UnityEngine;

[System.Serializable]
public class PatrolPoint
{
    public enum Layer
    {
        DEFAULT,
    };

    public Layer EnemyLayer;
    public Vector3 position = Vector3.zero;
    public float PauseHereForSecs = 3f;
    public bool isRoot = false;

    public Trigger2[] onPointReachedTriggers;
}
