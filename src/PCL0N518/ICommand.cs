/*
 * Contract for controller commands: a status, a completion flag, and Execute over a serial port
 * and baud rate.
 */
using System;

namespace PCL0N518
{
    enum CommandStatus 
    {
        None = 0,
        Executing = 1,
        ExecutedSuccessfully = 2,
        FailToExecute = 3,
    }
    interface ICommand
    {
        CommandStatus Status { get; set; }
        Boolean Executed { get; }
        Boolean Execute(string Port, int BaudRate);
    }
}
