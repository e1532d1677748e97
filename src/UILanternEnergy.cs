/*
 * Sets an image's fill each frame to the lantern's energy as a fraction of its maximum.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILanternEnergy : MonoBehaviour
{
    [SerializeField] Image fill;

    LanternController lantern;

    void Update()
    {
        // LanternController создаётся в MainRoom — ленивый поиск при появлении.
        if (lantern == null && LanternController.Instance != null)
        {
            lantern = LanternController.Instance;
        }

        if (lantern != null && fill != null)
        {
            // Energy 30 of a maximum of 120 gives a fill of 0.25, and Image clamps fillAmount to 0
            // through 1.
            fill.fillAmount = lantern.Energy / lantern.MaxEnergy;
        }
    }
}
