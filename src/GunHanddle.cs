/*
 * Carries out the stage's gun actions on the main camera. Zoom toggles the field of view to 20 and
 * back to the value saved on zooming in. Shoot spawns a bullet copy at the active gun and casts a
 * ray along the camera to take 50 hp from any Status hit. SwitchGun cycles currentGun through
 * guns, activating only that one.
 */
using UnityEngine;

public class GunHanddle : MonoBehaviour
{
    public GameObject[] guns;
    public GameObject bullet;
    int damage = 50;
    float zoomFieldOfView = 20;
    float normalFieldOfView;
    bool isZoomed;
    int currentGun;

    public void Zoom()
    {
        // The first call narrows the view for the scope, the next widens it back.
        isZoomed = !isZoomed;
        if (isZoomed)
        {
            normalFieldOfView = Camera.main.fieldOfView;
            Camera.main.fieldOfView = zoomFieldOfView;
        }
        else
        {
            Camera.main.fieldOfView = normalFieldOfView;
        }
    }
    public void Shoot()
    {
        Transform cam = Camera.main.transform;
        Instantiate(bullet, guns[currentGun].transform.position, cam.rotation);
        RaycastHit hit;
        if (Physics.Raycast(cam.position, cam.forward, out hit))
        {
            Status st = hit.transform.GetComponent<Status>();
            if (st != null)
            {
                // With 100 hp, the second shot reaches 0 and counts; a third, to -50, does not.
                bool wasAlive = st.hp > 0;
                st.hp -= damage;
                // Only the shot that takes hp to 0 or less counts the kill.
                if (wasAlive && st.hp <= 0)
                {
                    LevelManager.totalDragonsDied++;
                }
            }
        }
    }
    public void SwitchGun()
    {
        guns[currentGun].SetActive(false);
        currentGun = (currentGun + 1) % guns.Length;
        guns[currentGun].SetActive(true);
    }
}
