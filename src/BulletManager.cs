/*
 * When a button is hit, moves the bullet under the currently selected UI object at the pointer
 * position and sends it "Pop". If that object carries an ActionButton, its action is passed to
 * ScannerManager after actionDelay. After one second the bullet is put back under this manager.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BulletManager : SingletonBehaviour<BulletManager> {
	public EventSystem eventSystem;
    public Transform bullet;
    public float actionDelay;
    private ButtonAction actionTodo;

    protected override void OnDestroying() {
    }

    protected override void OnEnabling() {
    }

    protected override void OnInitialize() {
    }

    public void OnButtonHit(){
		if (this.eventSystem.currentSelectedGameObject == null)
			return;
        // Cancels any PerformAction or ResetBullet still pending from an earlier hit, so only the
        // latest hit's action runs.
        CancelInvoke();
        bullet.gameObject.SetActive(false);
		bullet.SetParent(this.eventSystem.currentSelectedGameObject.transform, true);
		// The pointer is converted to world space and flattened onto z = 0.
		bullet.position = Camera.main.ScreenToWorldPoint(Input.mousePosition).setz(0);
        bullet.gameObject.SetActive(true);
        bullet.SendMessage("Pop");
		ActionButton button = this.eventSystem.currentSelectedGameObject.GetComponent<ActionButton>();
		if (button != null) {
            // Stored in a field because Invoke cannot pass arguments to PerformAction.
            actionTodo = button.actionOnClick;
            Invoke("PerformAction", actionDelay);
		}
        Invoke("ResetBullet", 1.0f);
	}
    void PerformAction(){
        ScannerManager.Get().OnButtonPress(actionTodo);
    }
    void ResetBullet(){
        bullet.SetParent(transform, true);
    }
}
