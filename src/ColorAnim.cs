using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Анимация для изменения цветов указанных элементов
/// </summary>
public class ColorAnim : Anim, IPoolable
{
    /// <summary>
    /// Loaded from Resources on first use and cached for all instances.
    /// </summary>
    private static GameObject _prefab;
    /// <summary>
    /// Префаб, в котором храняться компоненты и настройки ColorAnim
    /// </summary>
    public static GameObject prefab
    {
        get
        {
            if( !_prefab )
                _prefab = Resources.Load( "Prefabs/Components/Animations/ColorAnim" ) as GameObject;

            return _prefab;
        }
    }

	/// <summary>
	/// Вернуть экземпляр ColorAnim
	///
	/// Объединяет вызовы ObjectPoolManager.Spawn(ColorAnim.prefab) и GetComponent<ColorAnim>() для большего удобства, и устанавливает
    /// значение removeAfterComplete
	/// </summary>
	/// <param name="removeAfterComplete">Вернуть ли экземпляр объекта в пул автоматически (после завершения анимации)</param>
	/// <returns>Экземпляр нового ColorAnim</returns>
    public static ColorAnim getInstance(bool removeAfterComplete = false)
    {
        GameObject item = ObjectPoolManager.Spawn( prefab );
        var anim = item.GetComponent<ColorAnim>();
        anim.removeAfterComplete = removeAfterComplete;
        return anim;
    }
    
    /// <summary>
    /// Изменять ли начальный цвет компонента на время анимации
    /// </summary>
    [Tooltip("Требуется ли устанавливать новое значение цвета при старте анимации")]
    public bool setStartColor;

    /// <summary>
    /// Начальное значение цвета компонента на время анимации. Работает только когда ColorAnim::setStartColor = true
    /// </summary>
    [Tooltip("Новое значение цвета при старте анимации")]
    public Color startColor;

    /// <summary>
    /// Конечное значение цвета компонента
    /// </summary>
    [Tooltip("Конечное значение цвета")]
    public Color endColor;
    
    /// <summary>
    /// Зациклить анимацию в виде пинг-понга
    /// </summary>
    public bool isPingPongLoop;

    /// <summary>
    /// Какое количество раз будет играть анимация при пинг-понге, если зациклена. -1 для бесконечного зацикливания.
    /// </summary>
    public int pingPongLoops;

    /// <summary>
    /// Устанавливать ли прозрачных CanvasRenderer::target и CanvasRenderer::additionalTargets в выкл. по окончании анимации усли изменятся
    /// цвета на полностью прозрачные
    /// </summary>
    public bool deactivateTransparent;

    /// <summary>
    /// Компоненты, цвет который так же следует изменять. Можно использовать, чтобы анимировать скрывающиеся окна полностью данного типа аниации.
    /// </summary>
    public List<GameObject> additionalTargets;

    /// <summary>
    /// Reused between runs and emptied at each execute, so renderers from a previous run never
    /// accumulate.
    /// </summary>
    private List<CanvasRenderer> _targetCR = new List<CanvasRenderer>();
    private int _numRenderers;

	/// <summary>
	/// Запускает анимацию
	/// </summary>
    override public void execute()
    {
        base.execute();

        if( _targetCR.Count > 0 )
            _targetCR.RemoveRange( 0, _targetCR.Count );
        
        // The target's own CanvasRenderer is optional. Additional targets are added as found,
        // including a null entry when one has no renderer.
        var curRenderer = target.GetComponent<CanvasRenderer>();

        if( curRenderer != null )
            _targetCR.Add( curRenderer );

        // additionalTargets must not be null; an empty list is fine. unspawn empties it, so it has
        // to be filled again for each use.
        for( int i = 0; i < additionalTargets.Count; i++ )
            _targetCR.Add( additionalTargets[i].GetComponent<CanvasRenderer>() );

        // Fixes the number of renderers that changeColor touches during this run.
        _numRenderers = _targetCR.Count;

        // Without setStartColor the start colour is read from the last renderer in the list: the
        // last additional target if there is one, otherwise target. At least one renderer is
        // required.
        if( setStartColor ) // Если указано, что надо изменить на стартовое значение, то выставляем его
            for( int i = 0; i < _targetCR.Count; i++ )
                _targetCR[i].SetColor( startColor );
        else
            startColor = _targetCR[_targetCR.Count - 1].GetColor(); // Если не указано, то берем текущее значение цвета

        // The tween is registered on target. In the ping-pong branch, pingPongLoops of -1 loops
        // without end.
        if( !isPingPongLoop )
            _ltDescr = LeanTween.value( target, changeColor, startColor, endColor, duration ).setOnComplete( tweenComplete ).setEase( tweenType ).setDelay( delay );
         else
            _ltDescr = LeanTween.value( target, changeColor, startColor, endColor, duration ).setOnComplete( tweenComplete ).setEase( tweenType ).setDelay( delay ).setLoopPingPong( pingPongLoops );
    }
    
	/// <summary>
	/// Вернуть объект в пул
	/// </summary>
    public void unspawn()
    {
        // Emptied before pooling so a reused instance does not recolour the previous caller's
        // objects. endColor and isPingPongLoop keep their values.
        if( additionalTargets != null && additionalTargets.Count > 0 )
            additionalTargets.RemoveRange( 0, additionalTargets.Count );

        setStartColor = false;
        delay = 0;

        ObjectPoolManager.Unspawn( gameObject );
    }
    
	/// <summary>
	/// Обработка анимации цвета
	/// </summary>
	/// <param name="value">Значение цвета</param>
	private void changeColor( Color value )
	{
		// Uses the count captured in execute, not the current list size.
		for( int i = 0; i < _numRenderers; i++ )
			_targetCR[i].SetColor( value );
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
}
