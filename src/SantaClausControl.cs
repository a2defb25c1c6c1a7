/*
 * Drives Santa, who orbits the elk around the Y axis while RoleControl names Santa as the mover
 * and is position-frozen otherwise. Each physics step picks the orbit speed from RoleControl's
 * shared rotation state. Triggers from monsters, weapons and attack props call beAttacked, and
 * walls flip the direction once per contact.
 */
using UnityEngine;

public class SantaClausControl : RoleBase
{
    GameObject elkObj;

    bool isTriggerEnter = false;


    private void Start()
    {
        body = transform.GetComponent<Rigidbody>();
        roleId = RoleId.SANTACLAUS;
        elkObj = RoleControl.Instance.elk;
    }

    private void FixedUpdate()
    {
        // Movement stops once life runs out, but the motion logic below still runs this step.
        if (RoleControl.Instance.GetCurLife() <= 0)
        {
            RoleControl.Instance.speedStop();
        }
        if (RoleControl.Instance.mover == Mover.SANTACLAUS)
        {
            changeLineLength(elkObj);
            if (!RoleControl.Instance.isNeedRotate)
            {
                // This is a fixed 30 degrees per second signed by sleighRotateDir; in FixedUpdate,
                // Time.deltaTime is the fixed step, so 0.02 s gives 0.6 degrees.
                transform.RotateAround(elkObj.transform.position, new Vector3(0, 1, 0),
                    30 *RoleControl.Instance.sleighRotateDir * Time.deltaTime);
            }
            else
            {
                if (RoleControl.Instance.isRotate)
                {
                    transform.RotateAround(elkObj.transform.position, new Vector3(0, 1, 0),
                        RoleControl.Instance.rotateSpeed *RoleControl.Instance.rotateDir * Time.deltaTime);
                }
                else
                {
                    // Across the four branches the leaf term always uses |leafAngle|. rotateDir 1
                    // gives rotateSpeed - |leafAngle|*leafRotateCoe, and any other rotateDir gives
                    // rotateSpeed*rotateDir + |leafAngle|*leafRotateCoe. With speed 60, leafAngle
                    // -10 and coefficient 2, that is 40 degrees per second for rotateDir 1 and -40
                    // for -1.
                    if (RoleControl.Instance.leafAngle > 0)
                    {
                        if (RoleControl.Instance.rotateDir == 1)
                        {
                            transform.RotateAround(elkObj.transform.position, new Vector3(0, 1, 0),
                              (RoleControl.Instance.rotateSpeed *RoleControl.Instance.rotateDir- RoleControl.Instance.leafAngle*leafRotateCoe)* Time.deltaTime);
                        }
                        else
                        {
                            transform.RotateAround(elkObj.transform.position, new Vector3(0, 1, 0),
                              (RoleControl.Instance.rotateSpeed *RoleControl.Instance.rotateDir + RoleControl.Instance.leafAngle*leafRotateCoe) *Time.deltaTime);
                        }
                    }
                    else
                    {
                        if (RoleControl.Instance.rotateDir == 1)
                        {
                            transform.RotateAround(elkObj.transform.position, new Vector3(0, 1, 0),
                                (RoleControl.Instance.rotateSpeed * RoleControl.Instance.rotateDir + RoleControl.Instance.leafAngle * leafRotateCoe) * Time.deltaTime);
                        }
                        else
                        {
                            transform.RotateAround(elkObj.transform.position, new Vector3(0, 1, 0),
                              (RoleControl.Instance.rotateSpeed *RoleControl.Instance.rotateDir- RoleControl.Instance.leafAngle*leafRotateCoe)* Time.deltaTime);
                        }
                    }
                }
            }
        } else
        {
            // This replaces any earlier constraints and freezes position only, so rotation stays
            // free while Santa is not the mover.
            body.constraints = RigidbodyConstraints.FreezePosition;
        }

    }


    private void OnTriggerEnter(Collider other)
    {
        // Monster hits are ignored once life is gone; otherwise Santa reverses orbit direction
        // before taking damage.
        if (other.transform.tag == "monster")
        {
            if (RoleControl.Instance.GetCurLife() <= 0)
            {
                return;
            }
            changeRotateDir(roleId);
            beAttacked();
        }
        // Arms and snowballs hurt only while not rebounded, and unlike monsters they leave the
        // orbit direction unchanged.
        if (other.tag == "weapon")
        {
            if (other.name == "arms"&&!other.transform.GetComponent<arms>().isRebound)
            {
                beAttacked();
            }
            if (other.name == "snowball" && !other.transform.GetComponent<snowball>().isRebound)
            {
                beAttacked();
            }
        }
        if (other.tag == "attackProp")
        {
            changeRotateDir(roleId);
              beAttacked();
        }
    }

    private void OnTriggerStay(Collider other)
    {   
        if (other.transform.tag == "Wall")
        {

            // Wall contact is ignored while the elk is the mover.
            if (RoleControl.Instance.mover == Mover.ELK)
            {
                return;
            }
            Debug.Log("###################################################################################");
            // isExitCollider makes each wall contact count once: it is cleared here and set again
            // only in OnTriggerExit, so later Stay calls just log.
            if (isExitCollider)
            {
                changeRotateDir(roleId);
                hitFun();
                isTriggerEnter = true;
                isExitCollider = false;
                MusicManager.Instance.PlayMusicEff("HitTheWall");
                resetLength();
                Debug.Log("-----------------------------------------------    isTriggerEnter = false");
                return;
            }
            else
            {
                Debug.Log("---- SantaClausControl OnTriggerStay --- " + isTriggerEnter);
                return;
            }
          
        }


        // Key buttons and the guide zone react only while Santa is not the mover, and they run on
        // each physics step that the overlap lasts.
        if (RoleControl.Instance.mover == Mover.SANTACLAUS)
        {
            return;
        }
        if (other.name == "KeyButton")
        {
            other.transform.GetComponent<SpriteRenderer>().material = RoleControl.Instance.UiGrayMat;
            other.transform.GetChild(0).transform.GetComponent<SpriteRenderer>().material = RoleControl.Instance.UiGrayMat;
            other.transform.GetComponent<KeyButton>().OpenDoor();
        }

        if (other.tag == "GuideFinish")
        {
            EventMgr.Instance.EmitEvent(EventTypeID.GuideFinish);
        }


    }

    private void OnTriggerExit(Collider other)
    {
            // Leaving a wall re-arms the one-hit gate and clears RoleControl.isChangeRotate.
            if (other.transform.tag == "Wall")
            {
                isTriggerEnter = false;
                isExitCollider = true;
                RoleControl.Instance.isChangeRotate = false;
                Debug.Log("-------------------- SantaClausControl OnTriggerExit");
            }
    }
}
