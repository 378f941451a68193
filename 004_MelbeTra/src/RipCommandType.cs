namespace MelbeTra {
    /// <summary>
    /// Names RIP command codes 1 to 11 as ushort values.
    /// </summary>
    public enum RipCommandType : ushort {
        Request = 1,
        Response = 2,
        TraceOn = 3,
        TraceOff = 4,
        SUNReserved = 5,
        /// <summary>
        /// Codes 6 to 8 form the triggered set, and codes 9 to 11 form the update set.
        /// </summary>
        TriggeredRequest = 6,
        TriggeredResponse = 7,
        TriggeredAcknowledgement = 8,
        UpdateRequest = 9,
        UpdateResponse = 10,
        UpdateAcknowledge = 11
    }
}
