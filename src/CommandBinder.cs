using System;
using System.Collections.Generic;
using Svelto.IoC;

/// <summary>
/// The chat's command registry: parts of the game register the commands a player can type, each
/// with its help text. Typed text that starts with '/' names a command; the words after the name
/// are its options. Replies go into the chat as system messages.
/// </summary>
internal sealed class CommandBinder
{
    [Inject]
    internal ChatChannel Chat { get; private set; }

    private readonly Dictionary<string, cac> _commands = new Dictionary<string, cac>();

    /// <summary>
    /// Registers a command; a second command of the same name throws.
    /// </summary>
    public void adkc(string name, cac.cad context, string help, Func<string, bool> run)
    {
        _commands.Add(name, new cac(context, help, run));
    }

    /// <summary>
    /// Writes a command's reply into the chat.
    /// </summary>
    public void adke(string message)
    {
        Chat.swf(message);
    }

    /// <summary>
    /// Runs what the player typed into the chat if it names a chat command, and says whether it did;
    /// text that is no command is left to the chat. A command that turns its options down gets its
    /// help text shown.
    /// </summary>
    public bool RunChatCommand(string typed)
    {
        if (string.IsNullOrEmpty(typed) || typed[0] != '/')
        {
            return false;
        }
        string[] parts = typed.Substring(1).Split(new char[] { ' ' }, 2);
        cac command;
        if (!_commands.TryGetValue(parts[0], out command) || command.context != cac.cad.Chat)
        {
            return false;
        }
        if (!command.run(parts.Length > 1 ? parts[1] : string.Empty))
        {
            adke(command.help);
        }
        return true;
    }

    /// <summary>
    /// A registered command.
    /// </summary>
    internal sealed class cac
    {
        /// <summary>
        /// Where a command can be typed.
        /// </summary>
        internal enum cad
        {
            Chat
        }

        internal readonly cad context;
        internal readonly string help;
        internal readonly Func<string, bool> run;

        internal cac(cad context, string help, Func<string, bool> run)
        {
            this.context = context;
            this.help = help;
            this.run = run;
        }
    }
}
