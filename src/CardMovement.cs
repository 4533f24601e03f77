/*
 * Slides the card's RectTransform toward a target point and then runs the stored callback.
 * StartMovement arms a move, and each Update advances it until move detects arrival.
 */
using UnityEngine;

public class CardMovement : MonoBehaviour {

	[SerializeField]
	private float movementSpeed = 15;

	private RectTransform rT;
	
	private bool isMoving;
	
	private Vector2 endPosition;
	private Vector2 initPosition;
	
	private Callback endMovementCallback;

	void Start () {
		
		rT = GetComponent<RectTransform>();
	}
	
	void Update () {

		if(!isMoving) return;
		
		move ();
	}
	
	public void StartMovement(Vector2 _endPosition,  Callback _endMovementCallback = null)
	{
		movementSpeed = BoardGameObjects.StaticInstance.CardMovementSpeed;

		// Passing null leaves any earlier callback in place.
		if(_endMovementCallback != null)
		{
			endMovementCallback = _endMovementCallback;
		}
		
		endPosition = _endPosition;
		isMoving 	= true;
	}
	
	private void move()
	{
		rT.position = Vector2.MoveTowards( rT.position , endPosition, movementSpeed * Time.deltaTime); 
	
		// Arrival means both x and y are strictly within 0.1 of the target.
		if( rT.position.x < endPosition.x + 0.1 && rT.position.x > endPosition.x - 0.1)
		{
			if( rT.position.y < endPosition.y + 0.1 && rT.position.y > endPosition.y - 0.1)
			{
				isMoving = false;
				
				if( endMovementCallback != null )
					endMovementCallback.doCallback();
			}
		}
	}
}
