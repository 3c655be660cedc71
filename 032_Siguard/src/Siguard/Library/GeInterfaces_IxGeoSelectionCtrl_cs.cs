/*
 * Contract for map selection by channel ID. Channels can be looked up under a screen point or
 * inside a rectangle given by two corners. Select replaces the selection and AddSelection and
 * RemoveSelection change it, each by channel IDs, a view name, a point or a rectangle. The
 * overload of RemoveSelection with no parameters takes no target.
 */
using System;
using System.Collections.Generic;

using Siemens.Energy.Siguard.Engineer.Common.Interfaces;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces
{
    public interface IxGeoSelectionCtrl
    {
        IEnumerable<Int64> ChannelsOnPoint(int x, int y);
        IEnumerable<Int64> ChannelsOnRect(int x1, int y1, int x2, int y2);


        // in fact not really the selected channels.
        // checks all view and item ids, to map the channels selected.
        IEnumerable<Int64> GetSelectedChannelIds();

        void Select(IEnumerable<Int64> ChannelIds);
        void AddSelection(IEnumerable<Int64> ChannelIds);
        void RemoveSelection(IEnumerable<Int64> ChannelIds);

        void Select(String ViewName);
        void AddSelection(String ViewName);
        void RemoveSelection(String ViewName);

        void Select(int x, int y);
        void AddSelection(int x, int y);
        void RemoveSelection(int x, int y);

        void Select(int x1, int y1, int x2, int y2);
        void AddSelection(int x1, int y1, int x2, int y2);
        void RemoveSelection(int x1, int y1, int x2, int y2);


        void RemoveSelection();
    }
}
