/*
 * Drives the level-select menu: it subscribes a SelectLevelController's handlers to the input
 * manager's touch and button events while the view is enabled, and turns raw mouse or touch input
 * into those events each frame. Update raycasts from a camera named "Camera", found in
 * AllWasLoaded, against the "Buttons" layer and fires down, up, moved, pressed and hover events
 * for the collider hit. Button-down events also reach ButtonDownClickActions, which rotates the
 * world slides. Going back reloads Upgrades1, disables the controller and moves its step flags
 * back one position.
 */
using UnityEngine;

public class SelectLevelView : GenericMenuInterfaceView {

    private RaycastHit hit;
    private Ray ray;
    private Touch touch;
    private Camera activeCamera;
    /// <summary>
    /// The first EnableGenericInterfaceView call only sets this flag; handlers are attached from
    /// the second call on.
    /// </summary>
    private bool activate = false;
    private SelectLevelController selectLevelController;

    public override void Start() {
        base.Start();

        selectLevelController = gameObject.GetComponent<SelectLevelController>();
    }

    public override void AllWasLoaded (string currentInterface) {
        base.AllWasLoaded(currentInterface);
        // Until this runs, activeCamera is null and Update dispatches no input.
        activeCamera = GameObject.Find("Camera").GetComponent<Camera>();
    }

    public override void EnableGenericInterfaceView() {
        if(activate) {
            // viewIsEnabled guards against subscribing twice; adding the same handler twice to a
            // delegate would make each event call it twice.
            if(!viewIsEnabled) {
                inputManager.onScreenTouch     += selectLevelController.ScreenTouchEvent;
                inputManager.onButtonDown      += selectLevelController.PerformButtonDownActions3D;
                inputManager.onButtonUp        += selectLevelController.ReleaseTouch;

                EnableGenericInterfaceClicks();
            }
            
            base.EnableGenericInterfaceView();
        }

        activate = true;
    }

    public override void DisableGenericInterfaceView() {
        // Unsubscribes only when enabled, mirroring the subscription above, and always calls the
        // base method.
        if(viewIsEnabled) {
            inputManager.onScreenTouch     -= selectLevelController.ScreenTouchEvent;
            inputManager.onButtonDown      -= selectLevelController.PerformButtonDownActions3D;
            inputManager.onButtonUp        -= selectLevelController.ReleaseTouch;

            DisableGenericInterfaceClicks();
        }

        base.DisableGenericInterfaceView();
    }


    public override void EnableGenericInterfaceClicks() {
        // clicksEnebled keeps ButtonDownClickActions attached at most once.
        if(!clicksEnebled) {   
            inputManager.onButtonDown += ButtonDownClickActions;
        }
        
        base.EnableGenericInterfaceClicks();
    }

    public override void DisableGenericInterfaceClicks() {
        if(clicksEnebled) {
            inputManager.onButtonDown -= ButtonDownClickActions;
        }
        
        base.DisableGenericInterfaceClicks();
    }


    /// <summary>
    /// Both world buttons call RotateSlides with the button's name, so the controller tells the
    /// direction apart from the name.
    /// </summary>
    void ButtonDownClickActions (Object button){
        if (button.name == AllButtons.PreviousWorldButton_LevelSelect.ToString()){
            selectLevelController.RotateSlides(button.name);
        }
        if (button.name == AllButtons.NextWorldButton_LevelSelect.ToString()){
            selectLevelController.RotateSlides(button.name);
        }
    }

    public override void PerformClickActions(GameObject button) {
        base.PerformClickActions(button);
        
        if(button.name == AllButtons.BackButton_Menu.ToString()) {
            menuController.LoadMenu(MenuInterfaces.Upgrades1, gameObject, 0.0f);
            selectLevelController.DisableSelectLevelController ();
            // Runs only when step[0] is false, so step[stepCounter - 1] is never reached with
            // stepCounter 0. Each true flag among indexes 1 and 2 moves down one:
            // {false,false,true} becomes {false,true,false}, and {false,true,false} becomes
            // {true,false,false}.
            if(!selectLevelController.step[0]) {
                for(int stepCounter = 0; stepCounter <= 2; stepCounter++) {
                    if(selectLevelController.step[stepCounter]) {
                        selectLevelController.step [stepCounter] = false;
                        selectLevelController.step [stepCounter - 1] = true;
                    }

                }
                selectLevelController.ActivatePacks();
                Debug.Log("Backcurworld:" + selectLevelController.currentWorld);
            }
        }
        
        
    }

    
    public override void Update () {
        base.Update();
        
        // The else below belongs to the IsMobile check, so the whole input path waits for
        // activeCamera.
        if (activeCamera)
        {   if (GeneralFunctions.IsMobile()){
            if (Input.touchCount > 0){
                // Every active touch is handled; each one raises a screen-touch event, and an
                // ended-touch event once it ends.
                for (int i = 0; i < Input.touchCount; i++){
                    touch = Input.GetTouch(i);
                    inputManager.TriggerScreenTouchEvent(touch.position);
                    
                    if (touch.phase == TouchPhase.Ended){
                        inputManager.TriggerScreenTouchEndedEvent(touch.position);
                    }
                    
                    ray = activeCamera.ScreenPointToRay(Input.GetTouch(i).position);
                    
                    // The mask keeps only the "Buttons" layer: 1 shifted left by the layer index,
                    // so index 8 gives 256.
                    if (Physics.Raycast(ray, out hit, float.PositiveInfinity, 1 << LayerMask.NameToLayer("Buttons"))){
                        if (touch.phase == TouchPhase.Began){
                            inputManager.TriggerButtonDownEvent(hit.collider.gameObject);
                        }
                        
                        if (touch.phase == TouchPhase.Ended){
                            inputManager.TriggerButtonUpEvent(hit.collider.gameObject);
                        }
                        
                        if (touch.phase == TouchPhase.Moved){
                            inputManager.TriggerScreenMovedEvent(touch.position, hit.collider.gameObject);
                        }
                        
                        // Covers the phases other than Began, Ended and Moved, that is Stationary
                        // and Canceled, which count as the button being held.
                        if ( !(touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Moved)){
                            inputManager.TriggerButtonPressedEvent(hit.collider.gameObject);
                        }
                        
                        
                        // Hover fires on every frame a touch is over a button, whatever its phase.
                        inputManager.TriggerButtonHoverEvent(hit.collider.gameObject);
                    }
                }
            }
        }else{
            ray = activeCamera.ScreenPointToRay(Input.mousePosition);
            
            if (Input.GetButton("Fire1")){
                inputManager.TriggerScreenTouchEvent(Input.mousePosition);
            }
            
            if (Input.GetButtonUp("Fire1")){
                inputManager.TriggerScreenTouchEndedEvent(Input.mousePosition);
            }
            
            if (Physics.Raycast(ray, out hit, float.PositiveInfinity, 1 << LayerMask.NameToLayer("Buttons"))){
                // GetButton is also true on the frame of the press, so for the mouse the pressed
                // event fires together with the down event, unlike the touch path.
                if (Input.GetButton("Fire1")){
                    inputManager.TriggerButtonPressedEvent(hit.collider.gameObject);
                }
                
                if (Input.GetButtonDown("Fire1")){
                    inputManager.TriggerButtonDownEvent(hit.collider.gameObject);
                }
                
                if (Input.GetButtonUp("Fire1")){
                    inputManager.TriggerButtonUpEvent(hit.collider.gameObject);
                }
                
                
                inputManager.TriggerButtonHoverEvent(hit.collider.gameObject);
            }
        }
        }
    }
}
