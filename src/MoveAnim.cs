using UnityEngine;

/// <summary>
/// Анимация для перемещения указанного элемента
/// </summary>
public class MoveAnim : Anim, IPoolable
{
    /// <summary>
    /// Loaded from Resources on first use and cached for all instances.
    /// </summary>
    private static GameObject _prefab;
    /// <summary>
    /// Префаб, в котором храняться компоненты и настройки MoveAnim
    /// </summary>
    public static GameObject prefab
    {
        get
        {
            if( !_prefab )
                _prefab = Resources.Load( "Prefabs/Components/Animations/MoveAnim" ) as GameObject;

            return _prefab;
        }
    }

	/// <summary>
	/// Вернуть экземпляр MoveAnim
	///
	/// Объединяет вызовы ObjectPoolManager.Spawn(MoveAnim.prefab) и GetComponent<MoveAnim>() для большего удобства, и устанавливает
    /// значение removeAfterComplete
	/// </summary>
	/// <param name="removeAfterComplete">Вернуть ли экземпляр объекта в пул автоматически (после завершения анимации)</param>
	/// <returns>Экземпляр нового MoveAnim</returns>
    public static MoveAnim getInstance(bool removeAfterComplete = false)
    {
        GameObject item = ObjectPoolManager.Spawn( prefab );
        var anim = item.GetComponent<MoveAnim>();
        anim.removeAfterComplete = removeAfterComplete;
        return anim;
    }

    /// <summary>
    /// Требуется ли устанавливать новую позицию на MoveAnim::target
    /// </summary>
    [Tooltip("Требуется ли устанавливать новую позицию при старте анимации")]
    public bool setStartPos;
    
    /// <summary>
    /// Начальная позиция для MoveAnim::target. Работает только когда MoveAnim::setStartPos = true
    /// </summary>
    [Tooltip("Новая позиция при старте анимации")]
    public Transform startPos;

    /// <summary>
    /// Позиция, в которую нужно сдвинуть MoveAnim::target
    /// </summary>
    [Tooltip("Конечная позиция")]
    public Transform endPos;

    /// <summary>
    /// Не изменяет по горизонтали позицию MoveAnim::target
    /// </summary>
    public bool leaveTargetX;

    /// <summary>
    /// Не изменяет по вертикали позицию MoveAnim::target
    /// </summary>
    public bool leaveTargetY;

	/// <summary>
	/// Запускает анимацию перемещения MoveAnim::target
	/// </summary>
    override public void execute()
    {
        base.execute();

        // Without setStartPos, start stays zero and only matters for the kept axes. moveLocal then
        // begins from the current position.
        Vector3 start = Vector3.zero, end = endPos.localPosition;

        if( setStartPos )
        	start = startPos.localPosition;

        // Example: with leaveTargetX, target at x = 40 and endPos at x = 200, both ends use x =
        // 40, so there is no horizontal motion.
        if( leaveTargetX )
            start.x = end.x = target.transform.localPosition.x;

        if( leaveTargetY )
            start.y = end.y = target.transform.localPosition.y;

        // Applied after the kept axes are copied, so a kept axis does not jump.
        if( setStartPos )
        	target.transform.localPosition = start;

        // endPos.localPosition is in endPos's parent space but is applied as target's local
        // position. The two line up only under the same parent.
        _ltDescr = LeanTween.moveLocal( target, end, duration ).setOnComplete( tweenComplete ).setEase( tweenType ).setDelay( delay );
    }
    
	/// <summary>
	/// Вернуть объект в пул
	/// </summary>
    public void unspawn()
    {
        // Reset before pooling. startPos and endPos references are kept.
        setStartPos = false;
        leaveTargetX = false;
        leaveTargetY = false;
        delay = 0;

        ObjectPoolManager.Unspawn( gameObject );
    }
    
	/// <summary>
	/// Копирует базовые параметры из указанного экземпляра классе-потомке
	/// </summary>
	/// <param name="anim">Анимация, из которой копируются настройки</param>
	override public void cloneData( Anim anim )
	{
		base.cloneData( anim );

		// anim must be a MoveAnim, otherwise curAnim is null and the reads below throw.
		var curAnim = anim as MoveAnim;

		setStartPos 	= curAnim.setStartPos;
		// The Transforms are shared references, so both animations follow the same objects.
		startPos 		= curAnim.startPos;
		endPos 			= curAnim.endPos;
		leaveTargetX	= curAnim.leaveTargetX;
		leaveTargetY	= curAnim.leaveTargetY;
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
