/*
 * Each frame writes m_queues[i] to the renderer's material i and stops at the shorter of the two
 * arrays, so extra materials keep their queue.
 */
using UnityEngine;

// Simple script to let you modify the render queue of a renderer at runtime easily
[AddComponentMenu("Rendering/SetRenderQueue")]
public class SetRenderQueue : MonoBehaviour
{
    [SerializeField]
    protected int[] m_queues = new int[] { 3000 };

    protected void Update()
    {
        Material[] materials = GetComponent<Renderer>().materials;
        for (int i = 0; i < materials.Length && i < m_queues.Length; ++i)
        {
            materials[i].renderQueue = m_queues[i];
        }
    }
}
