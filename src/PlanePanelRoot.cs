/*
 * Button handlers for the plane panel. Skins, upgrade and back are forwarded to the
 * PlaneSelectController found among its parents, and race loads the event through TitleUI. The
 * secondary action button works as back.
 */
using UnityEngine;

[RequireComponent(typeof(ControlGroup))]
public class PlanePanelRoot : MonoBehaviour {

    [HideInInspector]
    public ControlGroup controlGroup;
    private PlaneSelectController planeSelectController;

    void Awake() {
        this.controlGroup = this.GetComponent<ControlGroup>();
        // Looked up once in Awake; every handler except race relies on a PlaneSelectController
        // parent.
        this.planeSelectController = NGUITools.FindInParents<PlaneSelectController>(this.gameObject);
    }

    // Use this for initialization
    void Start() {

    }

    void OnPressAction2() {
        this.OnClick_Back();
    }

    public void OnClick_Skins() {
        this.planeSelectController.Skins();
    }

    public void OnClick_Upgrade() {
        this.planeSelectController.Upgrade();
    }

    public void OnClick_Race() {
        TitleUI.LoadEvent();
    }

    public void OnClick_Back() {
        this.planeSelectController.ClearPreviews();
        this.planeSelectController.Back();
    }
}
