using System;
using System.IO;

namespace CalteZa.Gde.Example
{
    /// <summary>
    /// Loads a component descriptor with ComponentFactory, sets property values through the
    /// Property checks, writes the descriptor back with ComponentSerialize and prints the
    /// listing of a node that uses the component.
    /// Usage: CalteZa.Gde.Example.exe [descriptor folder] [component id]
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            string folder = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "components");
            string componentId = args.Length > 1 ? args[1] : "Mpy";

            ComponentFactory factory = new ComponentFactory(folder);
            factory.Build(componentId);
            Component component = factory.Component;

            Console.WriteLine("Loaded {0} ({1}), revision {2}, {3} connectors:", component.ComponentName,
                component.ComponentId, component.Revision, component.Connectors.Count);
            foreach (Property property in component.DesignProperties)
            {
                Console.WriteLine("  {0} ({1}) = {2}", property.Name, property.Type, property.Value);
            }

            Console.WriteLine();
            Console.WriteLine("Setting values:");
            SetValue(component, "gain", "0x20");
            SetValue(component, "fmt", "PCM");
            SetValue(component, "vol", "1.3");
            SetValue(component, "gain", "300");

            Console.WriteLine();
            Console.WriteLine("Descriptor written back:");
            ComponentSerialize.Serialize(Console.Out, component);

            StructureNode node = new StructureNode();
            node.LabelText = "Mul1";
            node.ComponentId = component.ComponentId;
            node.Rate44 = true;
            node.Rate48 = true;
            node.DesignProperties.AddRange(component.DesignProperties);
            node.RuntimeProperties.AddRange(component.RuntimeProperties);
            Console.WriteLine();
            Console.Write(node.PrintListing());
        }

        private static void SetValue(Component component, string name, string value)
        {
            Property property = component.DesignProperties.Find(p => p.Name == name);
            if (property == null)
            {
                Console.WriteLine("  {0}: not in this descriptor", name);
                return;
            }
            try
            {
                property.Value = value;
                Console.WriteLine("  {0} = \"{1}\" gives {2}", name, value, property.Value);
            }
            catch (OutOfBoundsException e)
            {
                Console.WriteLine("  {0} = \"{1}\" refused: {2}", name, value, e.Message);
            }
            catch (InvalidDataException e)
            {
                Console.WriteLine("  {0} = \"{1}\" refused: {2}", name, value, e.Message);
            }
        }
    }
}
