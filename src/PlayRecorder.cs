/*
 * Declares a private record of an activation time and two x, y, z float triples, each defaulting
 * to -1.
 */
using UnityEngine;

using NodeSys;

public class PlayRecorder
{
    private class RecordedEvent {
        public float ActivationTime = -1;
        public float ValueX = -1;
        public float ValueY = -1;
        public float ValueZ = -1;
        public float Value2X = -1;
        public float Value2Y = -1;
        public float Value2Z = -1;
    }
}
