// Stands in for HOTween's Sequence: tweens played one after another (created paused; Play starts it).
using System.Collections.Generic;

namespace Holoville.HOTween
{
	public class Sequence : ABSTweenComponent
	{
		class Item
		{
			public float start;
			public ABSTweenComponent comp;
		}

		readonly List<Item> items_ = new List<Item>();

		public Sequence() : this(null) { }

		public Sequence(SequenceParms p_parms) : base(p_parms, true)
		{
			HOTween.Add(this);
		}

		// Adds the tween at the current end of the sequence; returns the new duration.
		public float Append(IHOTweenComponent p_twMember)
		{
			ABSTweenComponent c = p_twMember as ABSTweenComponent;
			if (c != null)
			{
				HOTween.Remove(c);
				c.inSequence = true;
				items_.Add(new Item { start = duration_, comp = c });
				duration_ += c.duration;
			}
			return duration_;
		}

		protected override bool Apply(float t)
		{
			foreach (Item it in items_.ToArray())
			{
				if (t >= it.start && !it.comp.isComplete && !it.comp.isKilled) it.comp.GoTo(t - it.start);
			}
			return true;
		}
	}
}
