using UnityEngine;

public class GunTimer : MonoBehaviour
{
    private bool _running;
    private float _startTime;
    private float _seconds;

    // Starts counting unless already running, so it can be called every frame.
    public void Iniciar(float seconds)
    {
        if (_running) return;
        _running = true;
        _startTime = Time.time;
        _seconds = seconds;
    }

    public bool Sinalizar()
    {
        return _running && Time.time - _startTime >= _seconds;
    }

    public void Reiniciar()
    {
        _running = false;
    }
}
