using UnityEngine;

/// <summary>
/// Анимация для вращения указанного элемента
/// </summary>
public class RotateAnim : Anim, IPoolable
{
    /// <summary>
    /// Loaded from Resources on first use and cached for all instances.
    /// </summary>
    private static GameObject _prefab;
    /// <summary>
    /// Префаб, в котором храняться компоненты и настройки RotateAnim
    /// </summary>
    public static GameObject prefab
    {
        get
        {
            if( !_prefab )
                _prefab = Resources.Load( "Prefabs/Components/Animations/RotateAnim" ) as GameObject;

            return _prefab;
        }
    }

    /// <summary>
    /// Вернуть экземпляр RotateAnim
    ///
    /// Объединяет вызовы ObjectPoolManager.Spawn(RotateAnim.prefab) и GetComponent<RotateAnim>() для большего удобства, и устанавливает
    /// значение removeAfterComplete
    /// </summary>
    /// <param name="removeAfterComplete">Вернуть ли экземпляр объекта в пул автоматически (после завершения анимации)</param>
    /// <returns>Экземпляр нового RotateAnim</returns>
    public static RotateAnim getInstance(bool removeAfterComplete = false)
    {
        GameObject item = ObjectPoolManager.Spawn( prefab );
        var anim = item.GetComponent<RotateAnim>();
        anim.removeAfterComplete = removeAfterComplete;
        return anim;
    }

    /// <summary>
    /// Требуется ли устанавливать новое значение поворота RotateAnim::target
    /// </summary>
    [Tooltip("Требуется ли устанавливать новое значение поворота при старте анимации")]
    public bool setStartRotation;

    /// <summary>
    /// Начальное значение поворота для RotateAnim::target. Работает только когда RotateAnim::setStartRotation == true
    /// </summary>
    [Tooltip("Новое значение поворота при старте анимации")]
    public Vector3 startRotation;

    /// <summary>
    /// Конечное значение поворота для RotateAnim::target
    /// </summary>
    [Tooltip("Конечное значение поворота")]
    public Vector3 endRotation;

    /// <summary>
    /// Запустить анимацию
    /// </summary>
    override public void execute()
    {
        base.execute();

        if( setStartRotation )
        {   
            // Written in local space, where rotateLocal tweens.
            Quaternion start = target.transform.localRotation;
            // Setting eulerAngles replaces the whole rotation, so the copied quaternion's previous
            // value is not kept.
            start.eulerAngles = startRotation;
            target.transform.localRotation = start;
        }

        // Without setStartRotation the tween starts from the current local rotation and moves
        // toward the endRotation Euler angles.
        _ltDescr = LeanTween.rotateLocal( target, endRotation, duration ).setOnComplete( tweenComplete ).setEase( tweenType ).setDelay( delay );
    }
    
	/// <summary>
	/// Вернуть объект в пул
	/// </summary>
    public void unspawn()
    {
        // Reset before pooling. Both angles keep their last values for the next spawn.
        delay = 0;
        setStartRotation = false;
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
