using System;

/// <summary>
/// Класс формата объекта ответа от сервера при запросе активации
/// </summary>
[Serializable]
public class ServerResponse {

    public bool status;
    public int error;

}
