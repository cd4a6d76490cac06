// Stands in for the event dispatcher's event object: a plain stand-in written for this project.
// The game only names it in a delegate type, so it carries nothing.
public class CEvent
{
}
