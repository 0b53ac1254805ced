/// <summary>
/// Pairs an integer version with a Payload and compares tags by version alone, so tags holding
/// different payloads are equal when their versions match; Equals, == and GetHashCode share that
/// rule.
/// </summary>
internal sealed class VersionTag {
    private readonly Payload target;
    private int version;
    public VersionTag(int version, Payload target) {
        this.version = version;
        this.target = target;
    }
    public Payload GetTarget() {
        return target;
    }
    public int GetVersion() {
        return version;
    }
    public void SetVersion(int value) {
        version = value;
    }
    public override bool Equals(object other) {
        if (other is VersionTag) {
            return HasSameVersion((VersionTag)other);
        }
        return false;
    }
    /// <summary>
    /// Throws on a null argument; == screens nulls before calling here.
    /// </summary>
    public bool HasSameVersion(VersionTag other) {
        return other.version == version;
    }
    public static bool operator ==(VersionTag left, VersionTag right) {
        if (ReferenceEquals(left, right)) {
            return true;
        }
        // Two nulls already returned true above, so exactly one side is null here.
        if (ReferenceEquals(left, null) || ReferenceEquals(right, null)) {
            return false;
        }
        return left.HasSameVersion(right);
    }
    public static bool operator !=(VersionTag left, VersionTag right) {
        return !(left == right);
    }
    /// <summary>
    /// Follows the version, so SetVersion changes it.
    /// </summary>
    public override int GetHashCode() {
        return version.GetHashCode();
    }
    public override string ToString() {
        return version.ToString();
    }
}
