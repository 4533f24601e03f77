/*
 * Turns a card around its Y axis. The angle rises every frame until it reaches 90. It then jumps
 * to 270, the face sprite is swapped in and the middle callback runs. The angle then climbs to 360
 * and the end callback runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardRotation : MonoBehaviour
{
	[SerializeField]
	private float RotationSpeed = 2f;
	private bool isRotating;
	private  bool hasChangedSprite;
	
	private float currentAngle ;
	
	private RectTransform rt;
	private Image imgComponent;
	
	private DB_CardInfo cardInfoGame;
	
	private Callback middleRotationCallback;
	private Callback endRotationCallback;
    
    void Start ()
    {
		imgComponent = GetComponent<Image>();
		cardInfoGame = GetComponent<DB_CardInfo>();
		rt = GetComponent<RectTransform>();
	}
	
	public void StartRotation( Callback _middleRotationCallback ,  Callback _endRotationCallback = null, bool withDelay = true, float delayTime = 0.1f )
	{
		if( _endRotationCallback != null )
		{
			endRotationCallback = _endRotationCallback;
		}
		
		middleRotationCallback = _middleRotationCallback;

		// Rotate only sets the flag, by default after 0.1 seconds; Update does the rotating.
		if(withDelay) Invoke("Rotate", delayTime);
		else Rotate();
	}
	
	void Rotate()
	{	
		isRotating = true;
	}

	void Update()
	{
		if(!isRotating)	return;
		
		rotate();
	}

	private void rotate()
	{
		// The step is not scaled by frame time; at the default speed of 2, each half of the turn
		// takes 45 frames.
		currentAngle += RotationSpeed;

		if( currentAngle >= 90 && !hasChangedSprite)
		{
			imgComponent.sprite = cardInfoGame.NormalColorSize;
			
			currentAngle 		= 270;
			middleRotationCallback.doCallback();
			hasChangedSprite 	= true;
		}
		
		if( currentAngle >= 360 )
		{	
			endRotation();
		}
		
		Vector3 eulerAngles = new Vector3( 0 , currentAngle , 0);
		
		rt.eulerAngles = eulerAngles;
	}

	private void endRotation()
	{		
		if(endRotationCallback != null)
		{
			endRotationCallback.doCallback();
		}
		
		// The euler angles below are set from this zero, so the card ends square.
		currentAngle = 0;
		isRotating = false;
	}
}
