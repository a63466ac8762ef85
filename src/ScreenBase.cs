/*
 * Base for screens: show is an overridable hook, hide returns the screen to the pool.
 */
using UnityEngine;

public class ScreenBase : MonoBehaviour
{
	public virtual void show()
	{
		
	}
	
	public void hide()
	{
		ObjectPoolManager.Unspawn(gameObject);
	}
}
