/*
 * A dial that switches on once, through TurnOn or any collision. It turns 90 degrees and raises
 * TurnedOn, which Boiler listens to. While the dial is on, Update moves the gauge from its start
 * to local y _heatGaugeMaxY over _heatUpTime seconds and tracks progress in t. HeatValue01 returns
 * t capped at 1, and Boiler reads it. Once full, the gauge jitters around the top position.
 */
using System;
using UnityEngine;

public class ThermostatDial : MonoBehaviour

{
    public event Action<ThermostatDial> TurnedOn;

    /// <summary>
    /// Serialized. A dial saved as on heats from the start without turning and without raising
    /// TurnedOn, because TurnOn returns early.
    /// </summary>
    [SerializeField] private bool _isThermostatOn;
    [SerializeField] private Transform _heatGaugeTransform;
    [SerializeField] private float _heatGaugeMaxY = 0.174f;
    [SerializeField] private float _heatUpTime = 0.5f;
    private Vector3 _maxHeatPosition;
    private Vector3 _heatGaugeStartPosition;
    private float t;

    [SerializeField] private float _gaugeWobbleAmount = 0.05f;
    [SerializeField] private float _gaugeWobbleTime = 0.1f;

    private float _gaugeWobbleT;
    private float _currentWobbleAmount;

    [ExposedMethod("TurnOn")]
    public string TestTurnOn = "Turn On";

    public float HeatValue01
    {
        get
        {
            return t > 1 ? 1 : t;
        }
    }

    public bool IsThermostatOn
    {
        get { return _isThermostatOn; }
    }

    public void TurnOn()
    {
        // Repeated collisions neither rotate the dial again nor raise the event twice.
        if (_isThermostatOn) return;
        transform.Rotate(0, 0, 90);
        _isThermostatOn = true;
        if (TurnedOn != null)
        {
            TurnedOn(this);
        }
    }

    private void OnCollisionEnter()
    {
        TurnOn();
    }


    private void GaugeWobble()
    {
        if (_gaugeWobbleT < 1)
        {
            _gaugeWobbleT += Time.deltaTime / _gaugeWobbleTime;
            // Each cycle starts again at the top and moves toward top plus the current wobble
            // along y. This gives a repeated jitter.
            _heatGaugeTransform.localPosition = Vector3.Lerp(_maxHeatPosition, _maxHeatPosition + Vector3.up * _currentWobbleAmount, _gaugeWobbleT);
        }
        else
        {
            _gaugeWobbleT = 0;
            _currentWobbleAmount = UnityEngine.Random.Range(-_gaugeWobbleAmount, _gaugeWobbleAmount);
        }
    }

    private void Start()
    {
        // The first wobble moves the full amount up. Later amounts are random in both directions.
        _currentWobbleAmount = _gaugeWobbleAmount;
        _heatGaugeStartPosition = _heatGaugeTransform.localPosition;
        // The top position keeps the gauge's start x and z and changes only y.
        _maxHeatPosition = new Vector3(_heatGaugeTransform.localPosition.x, _heatGaugeMaxY, _heatGaugeTransform.localPosition.z);
    }

    private void Update()
    {
        if (_isThermostatOn)
        {
            if (t < 1)
            {
                // With 0.5 seconds and 60 fps, t grows about 0.033 per frame and reaches 1 in
                // about 30 frames. Lerp clamps t, so the last frame lands exactly at the top.
                t += Time.deltaTime / _heatUpTime;
                _heatGaugeTransform.localPosition = Vector3.Lerp(_heatGaugeStartPosition, _maxHeatPosition, t);
            }
            else
            {
                GaugeWobble();
            }
        }
    }

}
