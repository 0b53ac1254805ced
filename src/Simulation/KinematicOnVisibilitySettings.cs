/*
 * Holds five serializable float settings, each starting from a private default constant. Unity
 * overwrites these defaults with any saved values, and nothing here checks that the lower distance
 * stays below the upper.
 */
using System;
using UnityEngine;

namespace Simulation
{
    [Serializable]
    public sealed class KinematicOnVisibilitySettings
    {
        const float kDefaultFindViewportTolerance = 0.2f;
        const float kDefaultLoseViewportTolerance = 0.1f;
        const float kDefaultCameraLowerInactivityDistance = 200f;
        const float kDefaultCameraUpperInactivityDistance = 300f;
        const float kDefaultMaxCameraActivityDistance = 500f;

        public float findViewportTolerance = kDefaultFindViewportTolerance;
        public float loseViewportTolerance = kDefaultLoseViewportTolerance;
        public float cameraLowerInactivityDistance = kDefaultCameraLowerInactivityDistance;
        public float cameraUpperInactivityDistance = kDefaultCameraUpperInactivityDistance;
        public float maxCameraActivityDistance = kDefaultMaxCameraActivityDistance;
    }
}
