/*
 * An int index then four floats, popped in field order.
 */
namespace cfg
{

public class HeroPosition
{
public int index;
public double x;
public double y;
public double uix;
public double uiy;
public HeroPosition(Share.Octets oc)
{
index = oc.pop_int();
x = oc.pop_float();
y = oc.pop_float();
uix = oc.pop_float();
uiy = oc.pop_float();
}

}

}
