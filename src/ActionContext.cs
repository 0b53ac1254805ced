/// <summary>
/// One action a machine can start, such as a weapon firing; the components of its engine decide
/// whether it may start.
/// </summary>
internal abstract class ActionContext
{
}
