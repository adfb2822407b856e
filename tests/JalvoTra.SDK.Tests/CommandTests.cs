/*
 * Checks how the command classes handle parameters. ActionCommand ignores its parameter.
 * ModernRelayCommand<T> passes null through for reference types and skips arguments of the wrong
 * type. Its CanExecute follows the predicate, or is true when there is none.
 */
using JalvoTra.SDK.Controls;

namespace JalvoTra.SDK.Tests;

public class CommandTests
{
    [Fact]
    public void ActionCommand_RunsItsAction()
    {
        var runs = 0;
        var command = new ActionCommand(() => runs++);

        Assert.True(command.CanExecute(null));
        // The parameter is ignored by the action, so the run counter is the only observable
        // effect.
        command.Execute("ignored");

        Assert.Equal(1, runs);
    }

    [Fact]
    public void RelayCommand_NullForReferenceType_RunsWithNull()
    {
        var received = new List<string?>();
        var command = new ModernRelayCommand<string?>(received.Add);

        Assert.True(command.CanExecute(null));
        command.Execute(null);

        Assert.Equal(new string?[] { null }, received);
    }

    [Fact]
    public void RelayCommand_WrongParameterType_IsIgnored_AndExecutableOnlyWithoutPredicate()
    {
        var received = new List<int>();
        var withoutPredicate = new ModernRelayCommand<int>(received.Add);
        // This predicate always returns true, so the false results below come from the parameter
        // type check and not from the predicate.
        var withPredicate = new ModernRelayCommand<int>(received.Add, _ => true);

        // A string cannot be an int, so Execute skips the action without throwing, which leaves
        // received empty.
        withoutPredicate.Execute("text");

        Assert.Empty(received);
        Assert.True(withoutPredicate.CanExecute("text"));
        Assert.False(withPredicate.CanExecute("text"));
        // Null is not a valid int either, so with a predicate it counts as a wrong type.
        Assert.False(withPredicate.CanExecute(null));
    }

    [Fact]
    public void RelayCommand_PredicateDecidesCanExecute()
    {
        var received = new List<int>();
        var command = new ModernRelayCommand<int>(received.Add, value => value > 0);

        Assert.True(command.CanExecute(3));
        Assert.False(command.CanExecute(-1));
        command.Execute(3);

        Assert.Equal(new[] { 3 }, received);
    }
}
