/// <summary>
/// The three options of a match to create.
/// </summary>
internal sealed class CreateMatchParameters
{
    public readonly bool firstOption;
    public readonly bool secondOption;
    public readonly bool thirdOption;

    public CreateMatchParameters(bool firstOption, bool secondOption, bool thirdOption)
    {
        this.firstOption = firstOption;
        this.secondOption = secondOption;
        this.thirdOption = thirdOption;
    }
}
