using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Анимация для изменения Alpha для указных компонентов
/// </summary>
public class FadeAnim : Anim, IPoolable
{
    /// <summary>
    /// Loaded from Resources on first use and cached for all instances.
    /// </summary>
    private static GameObject _prefab;
    /// <summary>
    /// Префаб, в котором храняться компоненты и настройки FadeAnim
    /// </summary>
    public static GameObject prefab
    {
        get
        {
            if( !_prefab )
                _prefab = Resources.Load( "Prefabs/Components/Animations/FadeAnim" ) as GameObject;

            return _prefab;
        }
    }

	/// <summary>
	/// Вернуть экземпляр FadeAnim
	///
	/// Объединяет вызовы ObjectPoolManager.Spawn(FadeAnim.prefab) и GetComponent<FadeAnim>() для большего удобства, и устанавливает
    /// значение removeAfterComplete
	/// </summary>
	/// <param name="removeAfterComplete">Вернуть ли экземпляр объекта в пул автоматически (после завершения анимации)</param>
	/// <returns>Экземпляр нового FadeAnim</returns>
    public static FadeAnim getInstance(bool removeAfterComplete = false)
    {
        GameObject item = ObjectPoolManager.Spawn( prefab );
        var anim = item.GetComponent<FadeAnim>();
        anim.removeAfterComplete = removeAfterComplete;
        return anim;
    }

    /// <summary>
    /// Изменять ли начальный Alpha компонента на время анимации
    /// </summary>
    [Tooltip("Требуется ли устанавливать новое значение альфа канала при старте анимации")]
    public bool setStartAlpha;

    /// <summary>
    /// Начальное значение Alpha компонента на время анимации. Работает только когда FadeAnim::setStartAlpha = true
    /// </summary>
    [Tooltip("Новое значение альфа канала при старте анимации")]
    public float startAlpha;

    /// <summary>
    /// Конечное значение Alpha компонента
    /// </summary>
    [Tooltip("Конечное значение альфа канала")]
    public float endAlpha;

    /// <summary>
    /// Устанавливать ли прозрачных CanvasRenderer::target и CanvasRenderer::additionalTargets в выкл. по окончании анимации, у которых
    /// значение стало равно нулю
    /// </summary>
    public bool deactivateTransparent;
    
    /// <summary>
    /// Компоненты, Alpha которых так же следует изменять
    /// </summary>
    public List<GameObject> additionalTargets;
    
    /// <summary>
    /// Reused between runs and emptied at each execute so renderers never accumulate.
    /// </summary>
    private List<CanvasRenderer> _targetCR = new List<CanvasRenderer>();
    private int _numRenderers;
    
	/// <summary>
	/// Запустить анимацию
	/// </summary>
    override public void execute()
    {
        base.execute();

        if( _targetCR.Count > 0 )
            _targetCR.RemoveRange( 0, _targetCR.Count );
        
        // target's renderer is always at index 0. Without setStartAlpha, the start alpha is read
        // from this first entry.
        _targetCR.Add( target.GetComponent<CanvasRenderer>() );

        // additionalTargets must not be null; an empty list is fine. unspawn empties it, so it has
        // to be filled again for each use.
        for( int i = 0; i < additionalTargets.Count; i++ )
            _targetCR.Add( additionalTargets[i].GetComponent<CanvasRenderer>() );
        
        _numRenderers = _targetCR.Count;

        if( setStartAlpha ) // Если указано, что надо изменить на стартовое значение, то выставляем его
        {
            for( int i = 0; i < _targetCR.Count; i++ )
                _targetCR[i].SetAlpha( startAlpha );
        }
        else
            startAlpha = _targetCR[0].GetAlpha(); // Если не указано, то берем текущее значение Alpha

		// Activated after the start alpha is applied, so a hidden target reappears at startAlpha
		// rather than its previous alpha.
		target.SetActive( true );

        // The tween is registered on target, not on this animation's object.
        _ltDescr = LeanTween.value( target, changeAlpha, startAlpha, endAlpha, duration ).setOnComplete( tweenComplete ).setEase( tweenType ).setDelay( delay );
    }
    
	/// <summary>
	/// Вернуть объект в пул
	/// </summary>
    public void unspawn()
    {
        if( additionalTargets != null && additionalTargets.Count > 0 )
            additionalTargets.RemoveRange( 0, additionalTargets.Count );

        // Reset before pooling so the next spawn reads the current alpha and starts with no delay.
        setStartAlpha = false;
        delay = 0;

        ObjectPoolManager.Unspawn( gameObject );
    }
    
	/// <summary>
	/// Обработка анимации Alpha компонента
	/// </summary>
	/// <param name="value">Значение Alpha канала</param>
	private void changeAlpha( float value )
	{
		for( int i = 0; i < _numRenderers; i++ )
			_targetCR[i].SetAlpha( value );
	}
    
	/// <summary>
	/// Событие окончания анимации
	/// </summary>
	override public void tweenComplete()
	{
		base.tweenComplete();

		// Exact comparison: only an endAlpha of exactly 0 deactivates, while 0.001 leaves target
		// active. This happens after listeners have run.
		if( deactivateTransparent && endAlpha == 0 )
		{
			target.SetActive( false );

			for( int i = 0; i < additionalTargets.Count; i++ )
				additionalTargets[i].SetActive( false );
		}

		// unspawn runs last because it empties additionalTargets.
		if( _removeAfterComplete )
        	unspawn();
	}
}
