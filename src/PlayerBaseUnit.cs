/*
 * The player's base. It counts as placed from Start, so it can take hits. Once its health drops
 * low it loops the hit sound as an alarm and pulses a spotlight. Dying leaves an explosion and
 * removes the base.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/Units/PlayerBaseUnit")]
public class PlayerBaseUnit : PlayerUnit
{
    public Light alarmSpotLight;
    public GameObject explosion;
    private bool alarm;
    private UnitAudioSource unitAudio;

    protected override void Start()
    {
        base.Start();
        // Without this, Hit would return early and the base would take no damage.
        isPlaced = true;
        unitAudio = gameObject.AddComponent<UnitAudioSource>();
        unitAudio.AddSource();
    }

    protected override void Update()
    {
        base.Update();

        // HealthPercentageDisc drops below 1 once health falls below 20%, and the alarm starts
        // then.
        if (this.HealthPercentageDisc < 1 && !alarm)
        {
            // The flag latches, so the alarm sound starts only once and the light keeps pulsing
            // from then on.
            alarm = true;
            unitAudio.clip = hitSound;
            unitAudio.loop = true;
            unitAudio.Play();
        }

        if (alarm)
        {
            alarmSpotLight.enabled = true;
            // Intensity swings between 0 and 5 on a sine at angular speed 5, about 1.26 seconds
            // per cycle.
            alarmSpotLight.intensity = Mathf.Sin(Time.time * 5f) * 2.5f + 2.5f;
        }

    }

    public override IEnumerator Die()
    {
        Instantiate(this.explosion, transform.position, transform.rotation);
        Destroy(this.gameObject);
        yield break;
    }

    protected override void OnHit()
    {
    }

    public override bool isTroop()
    {
        return false;
    }
}
