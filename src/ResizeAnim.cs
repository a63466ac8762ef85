using UnityEngine;

/// <summary>
/// Анимация для изменения размеров элементов, содержащих RectTransform или наследующих от него
/// </summary>
public class ResizeAnim : Anim
{
    /// <summary>
    /// Loaded from Resources on first use and cached for all instances.
    /// </summary>
    private static GameObject _prefab;
    /// <summary>
    /// Префаб, в котором храняться компоненты и настройки ResizeAnim
    /// </summary>
    public static GameObject prefab
    {
        get
        {
            if( !_prefab )
                _prefab = Resources.Load( "Prefabs/Components/Animations/ResizeAnim" ) as GameObject;

            return _prefab;
        }
    }

	/// <summary>
	/// Вернуть экземпляр ResizeAnim
	///
	/// Объединяет вызовы ObjectPoolManager.Spawn(ResizeAnim.prefab) и GetComponent<ResizeAnim>() для большего удобства, и устанавливает
    /// значение removeAfterComplete
	/// </summary>
	/// <param name="removeAfterComplete">Вернуть ли экземпляр объекта в пул автоматически (после завершения анимации)</param>
	/// <returns>Экземпляр нового ResizeAnim</returns>
    public static ResizeAnim getInstance( bool removeAfterComplete = false )
    {
        GameObject item = ObjectPoolManager.Spawn( prefab );
        var anim = item.GetComponent<ResizeAnim>();
        anim.removeAfterComplete = removeAfterComplete;
        return anim;
    }

    /// <summary>
    /// Требуется ли устанавливать новые размеры для ResizeAnim::target
    /// </summary>
    public bool setStartSize;
    
    /// <summary>
    /// Начальные размеры для ResizeAnim::target. Работает только когда ResizeAnim::setStartSize == true
    /// </summary>
    public Vector2 startSize;

    /// <summary>
    /// Конечные размеры для ResizeAnim::target
    /// </summary>
    public Vector2 endSize;
    
    private RectTransform _targetRT;

	/// <summary>
	/// Запускает анимацию изменения размеров Anim::target
	/// </summary>
    override public void execute()
    {
        base.execute();

        // target must have a RectTransform, otherwise the size calls below fail.
        _targetRT = target.GetComponent( typeof( RectTransform ) ) as RectTransform;
        
        Vector2 curStart;

        // Without setStartSize, the tween starts from the current rect width and height.
        if( setStartSize ) // Если указано, что надо изменить на стартовое значение, то выставляем его
        {
            curStart = startSize;
            // Sizes are applied relative to the current anchors, so rect matches startSize even
            // when anchors stretch. Example: with a stretched parent 300 wide, width 200 sets
            // sizeDelta.x to -100.
            _targetRT.SetSizeWithCurrentAnchors( RectTransform.Axis.Horizontal, startSize.x );
			_targetRT.SetSizeWithCurrentAnchors( RectTransform.Axis.Vertical, startSize.y );
        }
        else
            curStart = new Vector2( _targetRT.rect.width, _targetRT.rect.height ); // Если не указано, то берем текущие размеры

		// Activated after the start size is applied, so the target first appears at startSize.
		target.SetActive( true );

        // The tween is registered on target. Both axes are interpolated together as one Vector2.
        _ltDescr = LeanTween.value( target, changeSize, curStart, endSize, duration ).setOnComplete( tweenComplete ).setEase( tweenType ).setDelay( delay );
    }
    
	/// <summary>
	/// Обработка анимации изменения размера
	/// </summary>
	/// <param name="curSize">Размер</param>
	private void changeSize( Vector2 curSize )
	{
		// Horizontal is set before vertical on every frame, matching the start-size step.
		_targetRT.SetSizeWithCurrentAnchors( RectTransform.Axis.Horizontal, curSize.x );
		_targetRT.SetSizeWithCurrentAnchors( RectTransform.Axis.Vertical, curSize.y );
	}
    
	/// <summary>
	/// Вернуть объект в пул
	/// </summary>
    public void unspawn()
    {
        // Reset before pooling. startSize and endSize keep their values.
        delay = 0;
        setStartSize = false;
        ObjectPoolManager.Unspawn( gameObject );
    }

	/// <summary>
	/// Событие окончания анимации
	/// </summary>
	override public void tweenComplete()
    {
        base.tweenComplete();

        if( _removeAfterComplete )
        	unspawn();
    }
}
