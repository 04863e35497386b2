/*
 * Drives the custom cursor, fires the cannons while the left button is held, and runs a click
 * state machine. In the normal targeting state, clicking a chest picks it up and switches to
 * repair. Clicking the ship then repairs it and switches back. After game over only the restart
 * target responds, and clicking it reloads the first scene.
 */
using UnityEngine;

public class UIController : MonoBehaviour {

	public GameObject cursor;
	private Sprite cursorSprite;

    private Cannon[] cannons;
    private int shootCannon = 0;

    private enum MouseState { IDLE, SELECT_TARGET, REPAIR };
    private MouseState state = MouseState.SELECT_TARGET;
    /// <summary>
    /// Pixel rectangles of the three cursor icons on the sprite texture.
    /// </summary>
    private Rect crosshair = new Rect(355, 43, 48, 48); 
    private Rect hammer = new Rect(404, 43, 48, 48); 
    private Rect pointer = new Rect(355, 91, 48, 48); 

    public GameObject gameOverScreen;

	// Use this for initialization
	void Start () {
		Screen.showCursor = false;
		cursorSprite = cursor.GetComponent<Sprite>();
		
		cursorSprite.uvs = crosshair;
		
		// World units per screen pixel. Scaling the cursor by it keeps the cursor the same size on
		// screen; with an orthographic size of 360 on a 720-pixel screen the factor is 1.
		float w = (2 * Camera.mainCamera.orthographicSize) / Screen.height;
		
		cursorSprite.width *= w;
		cursorSprite.height *= w;

        cannons = (Cannon[])FindSceneObjectsOfType(typeof(Cannon));
	}
	
	// Update is called once per frame
	void Update () {
        // The game-over screen is checked every frame, so the cursor becomes the pointer even if
        // the screen was shown by something other than GameOver.
        if(gameOverScreen.active){
            state = MouseState.IDLE;
            cursorSprite.uvs = pointer;
        }
        
		// ScreenToWorldPoint with the mouse's zero depth lands on the camera's plane, and the z
		// offset moves the cursor off that plane.
		cursor.transform.position = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition) + Vector3.forward * 100;

        if (Input.GetMouseButton(0)){
            if(!gameOverScreen.active){
                // The cannons take turns: each frame the button is held, the next one in order is
                // aimed and asked to fire, and it fires only if its own cooldown has run out.
                Cannon c = cannons[shootCannon++ % cannons.Length];
                c.target = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
                c.Shoot();
            }
        }


		// GetMouseButtonDown is true only on the frame of the press, so each click changes state
		// at most once.
		if(Input.GetMouseButtonDown(0))
		{
            RaycastHit hit = new RaycastHit();
            bool didHit = Physics.Raycast(Camera.mainCamera.ScreenPointToRay(Input.mousePosition), out hit);

            if(state == MouseState.SELECT_TARGET){
                if(didHit && hit.collider.tag == "Chest"){
                    state = MouseState.REPAIR;
                    hit.transform.SendMessage("PickUp", null, SendMessageOptions.DontRequireReceiver);
                    cursorSprite.uvs = hammer;
                }
            }else if(state == MouseState.REPAIR){
                if(didHit && hit.collider.tag == "Ship"){
                    state = MouseState.SELECT_TARGET;
                    hit.collider.SendMessage("Repair", null, SendMessageOptions.DontRequireReceiver);
                    cursorSprite.uvs = crosshair;
                    // A green flash that fades to white confirms the repair on the clicked part.
                    SpriteFlash sf = hit.collider.gameObject.AddComponent<SpriteFlash>();
                    sf.color = Color.green;
                    sf.toColor = Color.white;
                    sf.time = 1f;
                }
            }else if(state == MouseState.IDLE){
                if(didHit && hit.collider.tag == "Restart"){
                    Application.LoadLevel(0);
                }
            }
		}
	}

    /// <summary>
    /// Called from Ship.Killed. It shows the game-over screen and puts the cursor into the idle
    /// pointer state.
    /// </summary>
    public void GameOver(){
        gameOverScreen.SetActiveRecursively(true);
        state = MouseState.IDLE;
        cursorSprite.uvs = pointer;
    }
}
