/*
 * Builds the Winner root element sent to create or open a drawing. Create and Open pass fixed
 * command and open-mode strings to a private constructor. That constructor copies paths and
 * project details from DrawingInfo into the node tree. The public parameterless constructor leaves
 * Drawing null and is there for XmlSerializer.
 */
using System.Xml.Serialization;

namespace Elvafen.Int.WinnerDesign.Client;

[XmlRoot(ElementName = "Winner")]
public sealed class WinnerComLibDrawingCommand
{
    [XmlElement(ElementName="Drawing")] public WinnerComLibDrawingNode Drawing { get; set; }

    public WinnerComLibDrawingCommand()
    {
        //Needed for XMLSerializer.
    }

    private WinnerComLibDrawingCommand(string command, string openMode, DrawingInfo drawing)
    {
        // Project, Branch and Customer are read through null-conditional access, so when any of
        // them is missing the fields become null instead of throwing. A null drawing still throws
        // here. The Branch and Customer nodes are always created, so an empty Address element is
        // still emitted. Field names change along the way: LastName becomes SurName, Address
        // becomes Addr, Postcode becomes ZIP, Telephone becomes Phone, and ProjectReference
        // becomes ProjectContractNum.
        Drawing = new WinnerComLibDrawingNode
        {
            Command = command,
            OpenMode = openMode,
            InputDrawing = drawing.InputDrawing,
            OutputFolder = drawing.OutputFolder,
            OutputFileName = drawing.OutputFileName,
            Information = new WinnerComLibInformationNode
            {
                ProjectContractNum =  drawing.Project?.ProjectReference,
                MilieuName=drawing.Project?.MilieuName,
                AlternativeName=drawing.Project?.AlternativeName,
                DesignerName=drawing.Project?.DesignerName,
                Branch=new WinnerComLibBranchNode
                {
                    Address = new WinnerComLibAddressNode
                    {
                        FullName = drawing.Project?.Branch?.FullName,
                        Title = drawing.Project?.Branch?.Title,
                        FirstName = drawing.Project?.Branch?.FirstName,
                        SurName = drawing.Project?.Branch?.LastName,
                        Addr = drawing.Project?.Branch?.Address,
                        ZIP = drawing.Project?.Branch?.Postcode,
                        Phone = drawing.Project?.Branch?.Telephone,
                        Mobile = drawing.Project?.Branch?.Mobile,
                        EMail = drawing.Project?.Branch?.Email,
                    }
                },
                Customer=new WinnerComLibCustomerNode
                {
                    Address = new WinnerComLibAddressNode
                    {
                        FullName = drawing.Project?.Customer?.FullName,
                        Title = drawing.Project?.Customer?.Title,
                        FirstName = drawing.Project?.Customer?.FirstName,
                        SurName = drawing.Project?.Customer?.LastName,
                        Addr = drawing.Project?.Customer?.Address,
                        ZIP = drawing.Project?.Customer?.Postcode,
                        Phone = drawing.Project?.Customer?.Telephone,
                        Mobile = drawing.Project?.Customer?.Mobile,
                        EMail = drawing.Project?.Customer?.Email,
                    }
                }
            }
        };
    }

    public static WinnerComLibDrawingCommand Create(DrawingInfo drawing)
    {
        // A new drawing always uses the DEFAULT open mode.
        return new("NEW", "DEFAULT", drawing);
    }

    public static WinnerComLibDrawingCommand Open(DrawingInfo drawing, bool readOnly = false)
    {
        // For example, Open(d, true) gives Command OPEN with OpenMode READ_ONLY, while Open(d)
        // gives OPEN with DEFAULT.
        return new("OPEN", readOnly ? "READ_ONLY" : "DEFAULT", drawing);
    }
}
