// Stand-in for the Unity engine: curves, evaluated linearly between keys.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationCurve
    {
        private readonly List<float> m_times = new List<float>();
        private readonly List<float> m_values = new List<float>();

        // Returns the index of the new key, or -1 when a key already sits at that time.
        public int AddKey(float pTime, float pValue)
        {
            int tIndex = 0;
            while (tIndex < m_times.Count && m_times[tIndex] < pTime)
            {
                tIndex++;
            }
            if (tIndex < m_times.Count && m_times[tIndex] == pTime)
            {
                return -1;
            }
            m_times.Insert(tIndex, pTime);
            m_values.Insert(tIndex, pValue);
            return tIndex;
        }

        public float Evaluate(float pTime)
        {
            int tCount = m_times.Count;
            if (tCount == 0)
            {
                return 0f;
            }
            if (pTime <= m_times[0])
            {
                return m_values[0];
            }
            if (pTime >= m_times[tCount - 1])
            {
                return m_values[tCount - 1];
            }
            int tIndex = 1;
            while (m_times[tIndex] < pTime)
            {
                tIndex++;
            }
            float tT = (pTime - m_times[tIndex - 1]) / (m_times[tIndex] - m_times[tIndex - 1]);
            return m_values[tIndex - 1] + (m_values[tIndex] - m_values[tIndex - 1]) * tT;
        }
    }
}
