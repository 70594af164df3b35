/*
 * Spins the logo about the world up axis and plays a named commentary clip while spinning. Walking
 * away ends the spin, restores the starting rotation and stops the commentary.
 */
using UnityEngine;

public class LogoInteraction : MonoBehaviour
{
    private Quaternion      originRotation;
    [SerializeField]
    private string          clipName;
    [SerializeField]
    private float           owlsPerSecond;
    private bool            spinning;
    /// <summary>
    /// Reset radius in world units, compared with the straight distance to the player.
    /// </summary>
    private float           distance = 20.0f;
    // Start is called before the first frame update
    void Start()
    {
        originRotation = transform.localRotation;
    }

    // Update is called once per frame
    void Update()
    {
        if (spinning == true) {
            // owlsPerSecond is in degrees per second: 90 gives a quarter turn each second,
            // whatever the frame rate.
            transform.RotateAround(transform.position, Vector3.up, owlsPerSecond * Time.deltaTime);
            var player = GameManager.Instance.PlayerController.transform.position;
            // At 20 or more units from the player the logo resets, so commentary never plays from
            // far away.
            if (Vector3.Distance(player, transform.position) >= distance) {
                resetLogo();
            }
        }
    }

    private void startSpin() {
        spinning = true;
        GameManager.Instance.PlayDevCom(clipName, this);
    }
    private void resetLogo() {
        spinning = false;
        transform.localRotation = originRotation;
        // This runs even when the logo was already idle, so SetLogo(false) always calls
        // StopDevCom.
        GameManager.Instance.StopDevCom();
    }

    public void ToggleLogo() {
        // The flip decides the branch, and startSpin or resetLogo then sets spinning again to
        // match.
        spinning = !spinning;

        if (spinning == true) {
            startSpin();
        } else {
            resetLogo();
        }
    }

    public void SetLogo(bool set) {
        spinning = set;

        if (spinning == true) {
            startSpin();
        } else {
            resetLogo();
        }
    }
}
