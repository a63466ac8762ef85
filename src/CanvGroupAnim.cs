using UnityEngine;

/// <summary>
/// Анимация для элементов, содержащих CanvasGroup
/// </summary>
public class CanvGroupAnim : Anim, IPoolable
{
    /// <summary>
    /// Loaded from Resources on first use and cached for all instances. Unity's null check reloads
    /// it if the asset was unloaded.
    /// </summary>
    private static GameObject _prefab;
    public static GameObject prefab
    {
        get
        {
            if( !_prefab )
                _prefab = Resources.Load( "Prefabs/Components/Animations/CanvGroupAnim" ) as GameObject;

            return _prefab;
        }
    }

    /// <summary>
    /// The caller sets target and the alpha fields on the returned pooled instance before calling
    /// execute.
    /// </summary>
    public static CanvGroupAnim getInstance( bool removeAfterComplete = false )
    {
        GameObject item = ObjectPoolManager.Spawn( prefab );
        var anim = item.GetComponent<CanvGroupAnim>();
        anim.removeAfterComplete = removeAfterComplete;
        return anim;
    }

    /// <summary>
    /// Устанавливать ли начальное значение CanvGroupAnim::alpha для CanvGroupAnim::target
    /// </summary>
    public bool setStartAlpha;
    
    /// <summary>
    /// Начальное значение CanvGroupAnim::alpha для CanvGroupAnim::target. Работает только когда CanvGroupAnim::setStartAlpha == true
    /// </summary>
    public float startAlpha;
    
    /// <summary>
    /// Конечное значение CanvGroupAnim::alpha для CanvGroupAnim::target
    /// </summary>
    public float endAlpha = 1.0f;
    
    private CanvasGroup _canvasGroup;

    override public void execute()
    {
        base.execute();

        // target must carry a CanvasGroup, otherwise the alpha read below fails.
        _canvasGroup = target.GetComponent( typeof( CanvasGroup ) ) as CanvasGroup;

        // Without setStartAlpha the current alpha overwrites startAlpha, and the field keeps that
        // value for later runs.
        if( !setStartAlpha )
            startAlpha = _canvasGroup.alpha;
        else
            _canvasGroup.alpha = startAlpha;

        // The tween is registered on this animation's own gameObject rather than on target.
        _ltDescr = LeanTween.value( gameObject, changeValue, startAlpha, endAlpha, duration ).setOnComplete( tweenComplete ).setEase( tweenType ).setDelay( delay );
    }
    
	/// <summary>
	/// Вернуть объект в пул
	/// </summary>
	public void unspawn()
    {
        // Reset before pooling so the next spawn starts from the current alpha with no delay.
        // endAlpha, duration and tweenType are kept.
        setStartAlpha = false;
        delay = 0;

        ObjectPoolManager.Unspawn( gameObject );
    }
    
	/// <summary>
	/// Событие окончания анимации
	/// </summary>
	override public void tweenComplete()
    {
        base.tweenComplete();

        // base runs first so listeners are notified before the object goes back to the pool.
        if( _removeAfterComplete )
        	unspawn();
    }
	
	/// <summary>
	/// Обработка анимации прозрачности
	/// </summary>
	/// <param name="value">Значение alpha</param>
	private void changeValue( float value )
	{
		_canvasGroup.alpha = value;
	}
}
