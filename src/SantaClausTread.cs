/*
 * At start, caches its collider, a downward direction, a distance of 300 and a speed of 20; its
 * trigger callbacks take no action.
 */
using UnityEngine;

public class SantaClausTread : MonoBehaviour
{
    private float m_MaxDistance;
    private float m_Speed;
    bool m_HitDetect;

    Vector3 dir;

    Collider m_Collider;
    RaycastHit m_Hit;
    //Use this for initialization
    void Start()
    {

        m_MaxDistance = 300;
        m_Speed = 20;

        m_Collider = GetComponent<Collider>();

        dir = new Vector3(0,-1, 0);


    }

    void OnTriggerEnter(Collider other)
    {
       
    }

  
    private void OnTriggerStay(Collider other)
    {
    }

    private void OnTriggerExit(Collider other)
    {
    }
}
