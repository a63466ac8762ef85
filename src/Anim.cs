using UnityEngine;

/** Базовый класс для анимаций.*/
public class Anim : MonoBehaviour
{
	//Делегат для оповещения о завершении анимации
	public delegate void AnimComplete(Anim anim);
	/// <summary>
	/// Raised from tweenComplete with the finished animation as its argument.
	/// </summary>
	public event AnimComplete onAnimComplete;

    #region Инспекторные свойства

    /// <summary>
    /// Длительность анимации
    /// </summary>
    [Tooltip("Длительность анимации")]
    public float duration = 0.5f;

	/// <summary>
	/// Функция, по которой меняется прогресс анимации
	/// </summary>
    [Tooltip("Функция, по которой меняется прогресс анимации")]
    public LeanTweenType tweenType = LeanTweenType.linear;
	
	/// <summary>
	/// Цель, на которую применяется анимация
	/// </summary>
    [Tooltip("Цель, на которую применяется анимация")]
    public GameObject target;

	/// <summary>
	/// Задержка в секундах перед стартом анимации
	/// </summary>
    [Tooltip("Задержка в секундах перед стартом анимации")]
    public float delay;

	#endregion

	#region Приватные свойства

	/// <summary>
	/// Read by subclasses in tweenComplete to decide whether to return the instance to the pool.
	/// </summary>
	protected bool _removeAfterComplete = false;
    protected int _id;

	/// <summary>
	/// Ссылка на объект класса-оболочки над твинами
	/// </summary>
	protected LTDescr _ltDescr;

	/// <summary>
	/// true если анимация выполняется, false если остановлена
	/// </summary>
	private bool _isExecuting = false;

	#endregion
	
	#region Методы

	/// <summary>
	/// Запускает анимацию
	/// </summary>
	public virtual void execute()
	{
		// Subclasses call base.execute() first and then start their own tween.
		_isExecuting = true;
	}

	/// <summary>
	/// Выключает анимацию
	/// </summary>
	public void stop()
	{
		// onAnimComplete is not raised.
		if( _ltDescr != null )
			_ltDescr.reset();

		_isExecuting = false;
	}

	/// <summary>
	/// Событие окончания анимации
	/// </summary>
	public virtual void tweenComplete()
	{
		_isExecuting = false;

		if( onAnimComplete != null )
			onAnimComplete(this);

		// Cleared after the handlers run, so stop() after completion does nothing.
		_ltDescr = null;
	}
	
	/// <summary>
	/// Копирует базовые параметры из указанного экземпляра классе-потомке
	/// </summary>
	/// <param name="anim">Анимация, из которой копируются настройки</param>
	public virtual void cloneData( Anim anim )
	{
		// Copies only timing and easing. Target and subclass fields keep their current values.
		delay 		= anim.delay;
		duration 	= anim.duration;
		tweenType 	= anim.tweenType;
	}
	
    #endregion
    
    #region Свойства

	/// <summary>
	/// Устанавливает флаг уничтожения объекта после завершения анимации
	/// </summary>
	public bool removeAfterComplete
    {
        // Write-only. Subclasses read the flag when their tween completes.
        set{ _removeAfterComplete = value; }
    }

	/// <summary>
	/// Возвращает true если анимация выполняется, false если остановлена
	/// </summary>
	public  bool isExecuting
    {
        get { return _isExecuting; }
    }
	
	#endregion
}
