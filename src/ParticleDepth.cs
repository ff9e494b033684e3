/*
 * Once at Start, sets the sorting order of every renderer under this object to order.
 */
using UnityEngine;

public class ParticleDepth : MonoBehaviour
{
    public int order;

    void Start()
    {
        Renderer[] rends = GetComponentsInChildren<Renderer>();

        foreach (Renderer rend in rends)
        {
            rend.sortingOrder = order;
        }
    }
}
