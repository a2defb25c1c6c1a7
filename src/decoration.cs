/*
 * Tilts a decoration about its local z axis with a DOTween rotation when a collider tagged
 * SantaClaus or elk enters its trigger.
 */
using UnityEngine;
using DG.Tweening;

public class decoration : MonoBehaviour
{
    Vector3 initRotation;//初始状态
    float angle = 15f;//倾斜角度
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "SantaClaus")
        {
            // Angles are captured on each entry, so repeated entries tilt further; rotateDir
            // scales the 15-degree tilt, tweened over 0.5 seconds.
            initRotation = transform.localEulerAngles;
            transform.DOLocalRotate(new Vector3(initRotation.x, initRotation.y, initRotation.z + angle * RoleControl.Instance.rotateDir), 0.5f);
        }
        else if (other.tag=="elk")
        {
            initRotation = transform.localEulerAngles;
            transform.DOLocalRotate(new Vector3(initRotation.x, initRotation.y, initRotation.z + angle * RoleControl.Instance.rotateDir), 0.5f);
        }
    }


    private void OnTriggerStay(Collider other)
    { }

    private void OnTriggerExit(Collider other)
    {
    }

}
