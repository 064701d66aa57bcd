/*
 * Applies timed boosts to the tank. Start records the normal max speed and reload delay and
 * derives the boosted values from them. The Give methods apply a boost and reset its timer, and
 * Update restores the normal value after 15 seconds.
 */
using UnityEngine;

public class GivePowerUp : MonoBehaviour
{
    public TankMover tankMover;
    public Turret turret;
    float normalSpeed;
    float normalFireRate;
    float doublespeed;
    float rapidfire;

    float maxWaitTime = 15f;

    float currentDoubleSpeedWaitTime;
    float currentRapidfireWaitTime;

    bool rapidfireEnabled;
    bool doubleSpeedEnabled;

    private void Start()
    {
        normalSpeed = tankMover.GetMaxSpeed();
        normalFireRate = turret.reloadDelay;
        // Boosts come from the normal values, so repeated pickups do not stack: a max speed of 15
        // becomes 37.5, and a reload delay of 0.6 becomes 0.2.
        doublespeed = normalSpeed * 2.5f;
        rapidfire = normalFireRate / 3f;
    }

    void Update()
    {
        if (rapidfireEnabled)
        {
            currentRapidfireWaitTime += Time.deltaTime;

            if (currentRapidfireWaitTime >= maxWaitTime)
            {
                turret.reloadDelay = normalFireRate;
                rapidfireEnabled = false;
            }
        }

        if (doubleSpeedEnabled)
        {
            currentDoubleSpeedWaitTime += Time.deltaTime;

            if (currentDoubleSpeedWaitTime >= maxWaitTime)
            {
                tankMover.SetMaxSpeed(normalSpeed);
                doubleSpeedEnabled = false;
            }
        }
    }

    public void GiveDoubleSpeed()
    {
        tankMover.SetMaxSpeed(doublespeed);
        // A pickup while the boost is active restarts the full 15 seconds.
        currentDoubleSpeedWaitTime = 0f;
        doubleSpeedEnabled = true;
    }

    public void GiveRapidFire()
    {
        turret.reloadDelay = rapidfire;
        currentRapidfireWaitTime = 0f;
        rapidfireEnabled = true;
    }
}
