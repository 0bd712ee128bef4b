// Stand-in for Borodar.FarlandSkies.LowPoly.SkyboxCycleManager: the day cycle's progress (0-100) advances with time and wraps.
using UnityEngine;
using Borodar.FarlandSkies.Core.Helpers;

namespace Borodar.FarlandSkies.LowPoly
{
    public class SkyboxCycleManager : Singleton<SkyboxCycleManager>
    {
        /// <summary>Seconds for one whole cycle.</summary>
        public float CycleDuration = 600;
        float cycleProgress;

        public float CycleProgress
        {
            get { return cycleProgress; }
            set { cycleProgress = Mathf.Repeat(value, 100); }
        }

        void Update()
        {
            CycleProgress += 100 * Time.deltaTime / CycleDuration;
        }
    }
}
