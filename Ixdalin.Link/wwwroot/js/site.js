// The page functions the Link components call through IJSRuntime, and the modal, drop-down, bulk-select and
// enable-on-tick behaviour their markup asks for (data-bs-* and data-change-property attributes).
let devicesTableReady = false;

function showModal(id) { document.getElementById(id)?.classList.add('show'); }
function hideModal(id) { document.getElementById(id)?.classList.remove('show'); }

function ShowLoadingModal() { if (!devicesTableReady) showModal('loadingModal'); }
function ShowMainModalView() { showModal('mainModalView'); }
function HideMainModalView() { hideModal('mainModalView'); }
function ReloadMainModalView() { HideMainModalView(); ShowMainModalView(); }
function ReloadPage() { location.reload(); }
function FocusOnField(id) { document.getElementById(id)?.focus(); }
function SetInputValue(id, value) { const field = document.getElementById(id); if (field) field.value = value; }
function EnableNextButton() { setNextButtons(false); }
function DisableNextButton() { setNextButtons(true); }

function setNextButtons(disabled) {
    document.querySelectorAll('#mainModalView .next-button').forEach(button => {
        button.disabled = disabled;
        button.classList.toggle('disabled', disabled);
    });
}

// Draws the device rows the page sends (a JSON array) into the table's body.
function InitDevicesTable(id, json) {
    const body = document.querySelector('#' + id + ' tbody.list');
    body.replaceChildren(...JSON.parse(json).map(deviceRow));
    devicesTableReady = true;
    hideModal('loadingModal');
    updateBulkActions();
}

function deviceRow(device) {
    const row = document.createElement('tr');
    const cell = (text, className) => {
        const td = document.createElement('td');
        td.textContent = text ?? '';
        if (className) td.className = className;
        row.appendChild(td);
        return td;
    };
    const check = document.createElement('input');
    check.type = 'checkbox';
    check.className = 'form-check-input';
    check.dataset.bulkSelectRow = device.WarrantyNumber ?? '';
    cell('').appendChild(check);
    cell(device.Description, 'Description');
    cell(device.IsOnline ? 'Online' : 'Offline', 'text-center ' + (device.IsOnline ? 'text-success' : 'text-secondary'));
    cell(device.IsInMyLio ? 'Linked' : 'Not linked', 'text-center');
    cell(device.Network);
    cell(device.ConfigurationStr, 'configuration');
    cell(device.WarrantyNumber, 'WarrantyNumber');
    const actions = cell('', 'data-table-row-action');
    const menu = document.createElement('select');
    menu.className = 'form-select form-select-sm row-action';
    menu.innerHTML = '<option value="">Actions</option>' +
        (device.IsInMyLio ? '<option value="UnLinkSingleDeviceFromMyLio">Unlink from My Lio</option>'
                          : '<option value="LinkSingleDeviceToMyLio">Link to My Lio</option>') +
        '<option value="ConfigureSingleDevice">Configure</option>' +
        '<option value="ReconfigureSingleDevice">Reconfigure WiFi</option>';
    menu.addEventListener('change', () => {
        const action = menu.value;
        menu.value = '';
        if (action) RowAction(action, device.WarrantyNumber);
    });
    actions.appendChild(menu);
    return row;
}

// One device's action: the page learns the device, then its hidden button runs the action in the modal.
async function RowAction(action, warrantyNumber) {
    await DotNet.invokeMethodAsync('Ixdalin.Link', 'SetSingleDeviceToAct', { WarrantyNumber: warrantyNumber });
    document.getElementById('btn' + action).click();
    ShowMainModalView();
}

// The bulk actions menu: the ticked devices, then the hidden button of the action.
async function ApplyBulkAction(action) {
    const buttons = {
        LinkToMyLio: 'btnLinkMultipleDevicesToMyLio',
        UnLinkFromMyLio: 'btnUnLinkMultipleDevicesFromMyLio',
        Configure: 'btnConfigureMultipleDevices'
    };
    const keys = [...document.querySelectorAll('[data-bulk-select-row]:checked')].map(x => x.dataset.bulkSelectRow);
    closeDropdowns();
    await DotNet.invokeMethodAsync('Ixdalin.Link', 'SetMultipleDevicesToAct', keys);
    document.getElementById(buttons[action]).click();
    ShowMainModalView();
}

function updateBulkActions() {
    const anyTicked = document.querySelector('[data-bulk-select-row]:checked') !== null;
    document.getElementById('bulk-select-actions')?.classList.toggle('d-none', !anyTicked);
}

function closeDropdowns() { document.querySelectorAll('.dropdown-menu.show').forEach(x => x.classList.remove('show')); }

// Ticking a "change" box enables the inputs of its class; a radio button enables the inputs beside it while chosen.
function applyChangeProperty(input) {
    const property = input.dataset.changeProperty;
    if (input.type === 'radio') {
        document.querySelectorAll('input[type=radio][name="' + input.name + '"]').forEach(radio =>
            radio.parentElement.querySelectorAll('.' + property).forEach(x => setEnabled(x, radio.checked && !radio.disabled)));
        return;
    }
    document.querySelectorAll('.' + property).forEach(x => {
        setEnabled(x, input.checked);
        if (x.type === 'radio' && x.dataset.changeProperty && x.checked) applyChangeProperty(x);
    });
}

function setEnabled(element, enabled) {
    if (enabled) element.removeAttribute('disabled'); else element.setAttribute('disabled', 'disabled');
    if ('disabled' in element) element.disabled = !enabled;
}

document.addEventListener('change', event => {
    const target = event.target;
    if (target.matches('[data-bulk-select]')) {
        document.querySelectorAll('[data-bulk-select-row]').forEach(x => x.checked = target.checked);
    }
    if (target.matches('[data-bulk-select], [data-bulk-select-row]')) updateBulkActions();
    if (target.dataset.changeProperty) applyChangeProperty(target);
});

document.addEventListener('click', event => {
    const toggle = event.target.closest('[data-bs-toggle=dropdown]');
    if (toggle) {
        event.preventDefault();
        toggle.parentElement.querySelector('.dropdown-menu')?.classList.toggle('show');
        return;
    }
    if (!event.target.closest('.dropdown-menu')) closeDropdowns();
    const dismiss = event.target.closest('[data-bs-dismiss=modal]');
    if (dismiss) dismiss.closest('.modal')?.classList.remove('show');
});
