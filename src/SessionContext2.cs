/// <summary>
/// Holds one static current context made of two strings and an object list. Establish replaces it
/// with a new instance each time, and Current returns null until Establish has been called once.
/// </summary>
internal sealed class SessionContext2 {
    private static SessionContext2 current;
    private string primaryKey;
    private string secondaryKey;
    private System.Collections.Generic.List<object> payload;
    /// <summary>
    /// Private, so Establish is the only way to create an instance.
    /// </summary>
    private SessionContext2() {
    }
    public string GetPrimaryKey() {
        return primaryKey;
    }
    public void SetPrimaryKey(string value) {
        primaryKey = value;
    }
    public string GetSecondaryKey() {
        return secondaryKey;
    }
    public void SetSecondaryKey(string value) {
        secondaryKey = value;
    }
    public System.Collections.Generic.List<object> GetPayload() {
        return payload;
    }
    public void SetPayload(System.Collections.Generic.List<object> value) {
        payload = value;
    }
    public static void Establish(string primary, string secondary, System.Collections.Generic.List<object> data) {
        SessionContext2 context = new SessionContext2();
        context.SetPrimaryKey(primary);
        context.SetSecondaryKey(secondary);
        context.SetPayload(data);
        // The context is filled before it is published, so Current never returns a half-set
        // instance.
        current = context;
    }
    public static SessionContext2 Current() {
        return current;
    }
}
