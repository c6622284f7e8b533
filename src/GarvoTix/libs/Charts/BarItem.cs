/*
 * A BarItem is one value and color segment of a Bar. The color-only constructor assigns a random
 * whole number as the value. EnergyBar stacks three fixed-color segments in call order.
 */
namespace GarvoTix.libs.Charts
{
	using System;

public class BarItem
{
    public double _value;
    public string _color;

    public BarItem(double value, string color = "FFFFFF80")
    {
        _value = value;
        _color = color;
    }

    public BarItem(string color = "FFFFFF80")
    {
        Random r = new Random();

        // Next(1000) returns 0 to 999.
        _value = Convert.ToDouble(r.Next(1000).ToString());
        _color = color;
    }
}

public class EnergyBar : Bar
{
    public EnergyBar()
    {

    }

    public void AddEnergy(double e1, double e2, double e3)
    {
        BarItem gr1 = new BarItem(e1, "FF0000FF");
        this.items.Add(gr1);

        BarItem gr2 = new BarItem(e2, "ff7e00FF");
        this.items.Add(gr2);

        BarItem gr3 = new BarItem(e3, "ffde00FF");
        this.items.Add(gr3);
    }
}
}
