using UnityEngine;

/// <summary>
/// Анимация для масштабирования указанного элемента
/// </summary>
public class ScaleAnim : Anim
{
    /// <summary>
    /// Loaded from Resources on first use and cached for all instances.
    /// </summary>
    private static GameObject _prefab;
    /// <summary>
    /// Префаб, в котором храняться компоненты и настройки ScaleAnim
    /// </summary>
    public static GameObject prefab
    {
        get
        {
            if( !_prefab )
                _prefab = Resources.Load( "Prefabs/Components/Animations/ScaleAnim" ) as GameObject;

            return _prefab;
        }
    }

	/// <summary>
	/// Вернуть экземпляр ScaleAnim
	///
	/// Объединяет вызовы ObjectPoolManager.Spawn(ScaleAnim.prefab) и GetComponent<ScaleAnim>() для большего удобства, и устанавливает
    /// значение removeAfterComplete
	/// </summary>
	/// <param name="removeAfterComplete">Вернуть ли экземпляр объекта в пул автоматически (после завершения анимации)</param>
	/// <returns>Экземпляр нового ScaleAnim</returns>
    public static ScaleAnim getInstance( bool removeAfterComplete = false )
    {
        GameObject item = ObjectPoolManager.Spawn( prefab );
        var anim = item.GetComponent<ScaleAnim>();
        anim.removeAfterComplete = removeAfterComplete;
        return anim;
    }

    /// <summary>
    /// Требуется ли устанавливать новое значение масштабирования ScaleAnim::target
    /// </summary>
    [Tooltip("Требуется ли устанавливать новое значение масштабирования при старте анимации")]
    public bool setStartScale;
    
    /// <summary>
    /// Начальное значение масштабирования для ScaleAnim::target. Работает только когда ScaleAnim::setStartScale == true
    /// </summary>
    [Tooltip("Новое значение масштабирования при старте анимации")]
    public Vector2 startScale;

    /// <summary>
    /// Конечное значение масштабирования для ScaleAnim::target
    /// </summary>
    [Tooltip("Конечное значение масштабирования")]
    public Vector2 endScale;

	/// <summary>
	/// Запускает анимацию масштабирования Anim::target
	/// </summary>
    override public void execute()
    {
        base.execute();
        
		// The Vector2 converts implicitly to Vector3 with z = 0. Example: startScale (1, 1)
		// becomes localScale (1, 1, 0).
		if( setStartScale )
			target.transform.localScale = startScale;
        
        // endScale is converted the same way, so z is tweened toward 0.
        _ltDescr = LeanTween.scale( target, endScale, duration ).setOnComplete( tweenComplete ).setEase( tweenType ).setDelay( delay );
    }
    
	/// <summary>
	/// Вернуть объект в пул
	/// </summary>
    public void unspawn()
    {
        // Reset before pooling. Both scales keep their last values for the next spawn.
        setStartScale = false;
        delay = 0;
        ObjectPoolManager.Unspawn( gameObject );
    }

	/// <summary>
	/// Событие окончания анимации
	/// </summary>
	override public void tweenComplete()
    {
        // base runs first so listeners are notified before the object goes back to the pool.
        base.tweenComplete();

        if( _removeAfterComplete )
        	unspawn();
    }
}
