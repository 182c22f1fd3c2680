using UnityEngine;

/// <summary>
/// On-screen steering wheel. A pointer pressed on it turns it by its angle around the wheel's
/// centre (counter-clockwise positive, turning the boat left); released, it springs back to 0 in
/// actionTime seconds.
/// </summary>
public class Handwheel : GuiBase
{
    public static Handwheel Instance;

    public float actionTime = 0.3f;
    [SerializeField]
    private GuiHandWheel guiHandWheel;

    public float CurrentWheelRotation { get; private set; }

    private RectTransform rectTransform;
    private bool isHeld;
    private float lastAngle;
    private float returnSpeed;

    private void Awake()
    {
        Instance = this;
        rectTransform = GetComponent<RectTransform>();
    }

    protected override void Start()
    {
        base.Start();
        guiHandWheel.SetUpHandWheelSpriteAtStart(gameController.GetPlayerBoat().HandwheelSprite);
        gameController.PlayerBoatHasBeenUpdated.AddListener(ChangeHandWheelSprite);
    }

    /// <summary>
    /// A hidden wheel cannot play the pop-in, so it only takes the sprite.
    /// </summary>
    private void ChangeHandWheelSprite(Boat boat)
    {
        if (guiHandWheel.gameObject.activeInHierarchy)
            guiHandWheel.SetUpHandWheelSprite(boat.HandwheelSprite);
        else
            guiHandWheel.SetUpHandWheelSpriteAtStart(boat.HandwheelSprite);
    }

    private void Update()
    {
        var offset = (Vector2)Input.mousePosition - (Vector2)rectTransform.position;
        var angle = Mathf.Atan2(offset.y, offset.x) * Mathf.Rad2Deg;
        if (Input.GetMouseButtonDown(0) && Mathf.Abs(offset.x) <= rectTransform.sizeDelta.x / 2 && Mathf.Abs(offset.y) <= rectTransform.sizeDelta.y / 2)
        {
            isHeld = true;
        }
        else if (isHeld && Input.GetMouseButton(0))
        {
            CurrentWheelRotation += Mathf.DeltaAngle(lastAngle, angle);
        }
        else
        {
            // The speed is fixed at release, so the way back is linear.
            if (isHeld)
                returnSpeed = Mathf.Abs(CurrentWheelRotation) / actionTime;
            isHeld = false;
            var step = returnSpeed * Time.deltaTime;
            CurrentWheelRotation -= Mathf.Clamp(CurrentWheelRotation, -step, step);
        }
        lastAngle = angle;
        guiHandWheel.transform.localEulerAngles = new Vector3(0, 0, CurrentWheelRotation);
    }
}
