/*
 * Pages a three-column house view. RightBtn and LeftBtn step currentBlock within 0 to 2, and each
 * step moves every MoveAreaHouse by -65 or +65 on x through SetOffset. They show or hide the arrow
 * buttons at the ends. The static instance is set in Awake and cleared in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStuffHandler : MonoBehaviour {
	
	public	static UIStuffHandler instance;
	
	
	public	int	currentBlock = 0; 				// 0, 1, 2 - Columns
	
	public Button			rightBtn;
	public Button			leftBtn;
	
	void	Awake()
	{
		instance = this;
	}
	
	void	OnDestroy()
	{
		instance = null;
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	
	public	void	RightBtn()
	{
		// Example: from block 0, two presses reach block 2 with a total offset of -130 and hide
		// the right button; further presses do nothing.
		if( currentBlock < 2 )
		{
			currentBlock ++;
			
			leftBtn.gameObject.SetActive( true );
			
			MoveHouse( -65f );
			
			if( currentBlock == 2 )
			{
				rightBtn.gameObject.SetActive( false );
			}
		}
	}
	
	public	void	LeftBtn()
	{
		if( currentBlock > 0 )
		{
			currentBlock --;
			
			rightBtn.gameObject.SetActive( true );
			
			MoveHouse( 65f );
			
			if( currentBlock == 0 )
			{
				leftBtn.gameObject.SetActive( false );
			}
		}
		
	}
	
	public MoveAreaHouse[]	moveAreaHouse;
	
	private	void	MoveHouse(float mValue)
	{
		for( int i = 0; i < moveAreaHouse.Length; i ++ )
		{
			moveAreaHouse[i].SetOffset( mValue );
		}
	}
	
	/// <summary>
	/// Turns the house objects on or off without touching currentBlock or their offsets.
	/// </summary>
	internal	void	EnableAllHouses( bool isEnabled )
	{
		for( int i = 0; i < moveAreaHouse.Length; i ++ )
		{
			moveAreaHouse[i].gameObject.SetActive( isEnabled );
			
			
		}
	}
	
}
