namespace ValnoVia {
    /// <summary>
    /// The callback delegate.
    /// </summary>
    public delegate void SendMessageDelegate(string email, string message);

    /// <summary>
    /// The on room disconnected event.
    /// </summary>
    /// <param name="room">The room id</param>
    public delegate void onRoomDisconnectedEvent(string room);
}
