/*
 * Scene-wide effects helper found or created by Get, whose static methods use its instance.
 * Confetti takes a copy of the template particle object from Pool, scales and offsets it, and
 * starts its ConfettiScript countdown, which puts it back when the particles end. FlashUI
 * activates the flash container and sends it Unpop.
 */
using UnityEngine;

public class PartyManager : MonoBehaviour {

    private static PartyManager instance;

    public FlashScript originalFlash;
    public FlashScript originalUIFlash;
    public UnityEngine.UI.Image uiFlashContainer;
    public ParticleSystem originalConfetti;

    public Vector3 flashOffset;

    private void Awake() {
        instance = this;
    }

    public static PartyManager Get() {
        if (instance == null) {
            instance = FindObjectOfType<PartyManager>();
        }

        if (instance == null) {
            GameObject obj = new GameObject();
            obj.name = "PartyManager";
            instance = obj.AddComponent<PartyManager>();
        }

        return instance;
    }

    private void OnDestroy() {
        instance = null;
    }

    public static void FlashUI(Color color, float duration = 0.25f) {
        // Uses instance directly, so Awake or Get must have set it first.
        instance.uiFlashContainer.gameObject.SetActive(true);
        instance.uiFlashContainer.SendMessage("Unpop");
        instance.uiFlashContainer.GetComponent<AlphaPopper2>().rvDuration = duration;
    }

    public static void Confetti(Vector3 position, float size=1) {
        Confetti(position, Color.white, size);
    }

    public static void Confetti(Vector3 position, Color color, float size=1) {
        GameObject confettiObj = Pool.get(instance.originalConfetti.gameObject);
        // Scale is relative to the template: a template scale of 2 with size 0.5 gives 1.
        confettiObj.transform.localScale = instance.originalConfetti.transform.localScale * size;
        confettiObj.transform.position = position + instance.flashOffset;
        confettiObj.GetComponent<ConfettiScript>().Initialize();
        Dump.me(confettiObj);
    }
}
